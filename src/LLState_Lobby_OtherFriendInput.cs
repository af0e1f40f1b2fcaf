using UnityEngine;

/// <summary>
/// The screen where the player enters the id of the friend who invited them. Each time it is shown
/// FriendInput fetches the invite data (requestData).
/// </summary>
public class LLState_Lobby_OtherFriendInput : LLState_Lobby_Base<Lobby_OtherFriendInput>
{
	public bool requestData;

	public LLState_Lobby_OtherFriendInput(bool startup_setactive = false) : base(startup_setactive){}

	public override void callActive(){
		requestData = true;
		base.callActive();
	}
}
