/*
 * Each frame shows or hides a badge sprite and its child label from the owner profile's pending
 * friend request count.
 */
using UnityEngine;

public class RequestFriendCountUpdater : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        int requestFriendNum = ParameterUserProfile.OwnerProfile.FriendRequest;
        UISprite sprite = this.GetComponent<UISprite>();
        UILabel label = this.GetComponentInChildren<UILabel>();

        // A count of zero hides both; any other value shows them with the count as text.
        if (requestFriendNum == 0)
        {
            sprite.enabled = false;
            label.enabled = false;
        }
        else
        { // 申請数がある場合のみ表示する
            sprite.enabled = true;
            label.enabled = true;

            string text = string.Empty;
            text = requestFriendNum.ToString();
            label.text = text;
        }
    }
}
