using UnityEngine;

/// <summary>
/// The lobby's home screen. Its back key is handled by Lobby_Home itself (the return-to-title
/// dialog), so the state does nothing on it.
/// </summary>
public class LLState_Lobby_Home : LLState_Lobby_Base<Lobby_Home>
{
	public LLState_Lobby_Home(bool startup_setactive = false) : base(startup_setactive){}

	public override void OnBackButton(){
	}
}
