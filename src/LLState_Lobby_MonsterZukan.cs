using UnityEngine;

/// <summary>
/// The card library screen (Lobby_MonsterZukan), opened from the Other menu.
/// </summary>
public class LLState_Lobby_MonsterZukan : LLState_Lobby_ChildBase<Lobby_MonsterZukan>
{
	/// <summary>
	/// Raised on every entry; the screen builds (first time) or refreshes its list and clears it.
	/// </summary>
	public bool startMenu;

	public LLState_Lobby_MonsterZukan(bool startup_setactive = false) : base(startup_setactive){}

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
