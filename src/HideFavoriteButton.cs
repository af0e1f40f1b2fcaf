using UnityEngine;

public class HideFavoriteButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Searches every frame, so buttons that appear later are also hidden. Inactive children
		// are not found.
		Transform[] childs = gameObject.transform.GetComponentsInChildren<Transform>();
		foreach(Transform child in childs)
		{
			if(child.gameObject.name == "favorites_btn" )
			{
				child.gameObject.SetActive(false);
			}	
		}
	}
}
