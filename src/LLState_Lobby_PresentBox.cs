using UnityEngine;

/// <summary>
/// The present box. Each time it is shown it asks PresentBox to load the box again (requestList).
/// </summary>
public class LLState_Lobby_PresentBox : LLState_Lobby_Base<Lobby_PresentBox>
{
	public bool requestList;

	public LLState_Lobby_PresentBox(bool startup_setactive = false) : base(startup_setactive){}

	public override void callActive(){
		requestList = true;
		onBackKey = false;
		base.callActive();
	}

	public override void OnBackButton(){
		if(isActive()){
			onBackKey = true;
		}
	}
}
