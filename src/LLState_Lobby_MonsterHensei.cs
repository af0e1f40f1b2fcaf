using UnityEngine;

/// <summary>
/// The team screen (Lobby_MonsterHensei) of the Monster menu.
/// </summary>
public class LLState_Lobby_MonsterHensei : LLState_Lobby_ChildBase<Lobby_MonsterHensei>
{
	/// <summary>
	/// Raised on every entry; the screen (re)reads the teams from GetDeckDataAll and clears it.
	/// </summary>
	public bool requestGetDeck;

	public LLState_Lobby_MonsterHensei(bool startup_setactive = false) : base(startup_setactive){}

	public override void callActive(){
		requestGetDeck = true;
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
