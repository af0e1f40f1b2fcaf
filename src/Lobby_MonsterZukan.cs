/*
 * Monster encyclopedia screen with an empty Update. ReturnToMenu plays the cancel sound,
 * reactivates lobbyother on the object named Lobby, and then hides this screen.
 */
using UnityEngine;

public class Lobby_MonsterZukan : Lobby_Basic<Lobby_MonsterZukan> {

	void Update()
    {
    }

    //戻るボタン（共通の物は使用できず、戻ると一緒に閉じるので、新規に）
    private void ReturnToMenu()
    {
        //キャンセル時SEを鳴らす
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);

        GameObject inLobby = GameObject.Find("Lobby");
        inLobby.GetComponent<Lobby>().lobbyother.SetActive(true);
        //閉じる
		this.gameObject.SetActive (false);        
    }
}
