using UnityEngine;

/// <summary>
/// The strengthening screen (Lobby_MonsterKyouka) of the Monster menu.
/// </summary>
public class LLState_Lobby_MonsterKyouka : LLState_Lobby_ChildBase<Lobby_MonsterKyouka>
{
	/// <summary>
	/// Raised on every entry; the screen builds (first time) or refreshes its list and clears it.
	/// </summary>
	public bool startMenu;

	public LLState_Lobby_MonsterKyouka(bool startup_setactive = false) : base(startup_setactive){}

	public override void callActive(){
		startMenu = true;
		onBackKey = false;
		base.callActive();
	}

	/// <summary>
	/// The screen reads and clears the flag each frame.
	/// </summary>
	public override void OnBackButton(){
		if(isActive()){
			onBackKey = true;
		}
	}
}
