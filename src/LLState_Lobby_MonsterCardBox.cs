using UnityEngine;

/// <summary>
/// The card box screen (Lobby_MonsterCardBox) of the Monster menu.
/// </summary>
public class LLState_Lobby_MonsterCardBox : LLState_Lobby_ChildBase<Lobby_MonsterCardBox>
{
	/// <summary>
	/// Raised on every entry; the screen builds (first time) or refreshes its list and clears it.
	/// </summary>
	public bool startMenu;

	public LLState_Lobby_MonsterCardBox(bool startup_setactive = false) : base(startup_setactive){}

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
