using UnityEngine;

/// <summary>
/// The list of friend requests received. Each time it is shown it asks FriendNotice for a fresh
/// list (requestList); the back key reaches FriendNotice through onBackKey.
/// </summary>
public class LLState_Lobby_FriendNotice : LLState_Lobby_Base<Lobby_FriendNotice>
{
	public bool requestList;

	public LLState_Lobby_FriendNotice(bool startup_setactive = false) : base(startup_setactive){}

	public override void callActive(){
		requestList = true;
		onBackKey = false;
		base.callActive();
	}

	public override void OnBackButton(){
		onBackKey = true;
	}
}
