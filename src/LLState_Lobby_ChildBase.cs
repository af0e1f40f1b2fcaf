using UnityEngine;

/// <summary>
/// A lobby screen opened inside another lobby screen (an Other-menu page, a ranking page).
/// Loaded on demand like the other lobby screens, it shows itself once ready when it is the
/// screen the lobby is moving to; the back key reaches it through onBackKey while it is shown.
/// </summary>
public abstract class LLState_Lobby_ChildBase<T> : LLState_Lobby_Base<T> where T : LocationEntityBase<T>
{
	public LLState_Lobby_ChildBase(bool startup_setactive = false) : base(startup_setactive){}

	public override void OnBackButton(){
		if(isActive()){
			onBackKey = true;
		}
	}
}
