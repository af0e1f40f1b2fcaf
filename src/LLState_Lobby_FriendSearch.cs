using UnityEngine;

/// <summary>
/// The search by user id under the friend top; the back key reaches FriendSearch through
/// onBackKey.
/// </summary>
public class LLState_Lobby_FriendSearch : LLState_Lobby_Base<Lobby_FriendSearch>
{
	public LLState_Lobby_FriendSearch(bool startup_setactive = false) : base(startup_setactive){}

	public override void callActive(){
		onBackKey = false;
		base.callActive();
	}

	public override void OnBackButton(){
		onBackKey = true;
	}
}
