using UnityEngine;

/// <summary>
/// The mission list opened from home. Each time it is shown MissionList fetches the missions again
/// (requestList); the back key reaches MissionList through onBackKey.
/// </summary>
public class LLState_Lobby_MissionList : LLState_Lobby_Base<Lobby_MissionList>
{
	public bool requestList;

	public LLState_Lobby_MissionList(bool startup_setactive = false) : base(startup_setactive){}

	public override void callActive(){
		requestList = true;
		onBackKey = false;
		base.callActive();
	}

	public override void OnBackButton(){
		onBackKey = true;
	}
}
