using UnityEngine;

/// <summary>
/// The friend invite screen (own id, invite count, copy/mail/tweet), opened from the Other menu and
/// from the friend top. Each time it is shown FriendInvite fetches the invite data (requestData).
/// </summary>
public class LLState_Lobby_OtherFriendInvite : LLState_Lobby_Base<Lobby_OtherFriendInvite>
{
	public bool requestData;

	public LLState_Lobby_OtherFriendInvite(bool startup_setactive = false) : base(startup_setactive){}

	public override void callActive(){
		requestData = true;
		base.callActive();
	}
}
