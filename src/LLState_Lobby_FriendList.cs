using UnityEngine;

/// <summary>
/// The friend list under the friend top. Each time it is shown it asks FriendList for a fresh
/// list (requestList); the back key reaches FriendList through onBackKey.
/// </summary>
public class LLState_Lobby_FriendList : LLState_Lobby_Base<Lobby_FriendList>
{
	public bool requestList;

	public LLState_Lobby_FriendList(bool startup_setactive = false) : base(startup_setactive){}

	public override void callActive(){
		requestList = true;
		onBackKey = false;
		base.callActive();
	}

	public override void OnBackButton(){
		onBackKey = true;
	}
}
