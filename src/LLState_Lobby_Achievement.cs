using UnityEngine;

/// <summary>
/// The achievements screen opened from home; the screen has no content of its own beyond its
/// layout and back button.
/// </summary>
public class LLState_Lobby_Achievement : LLState_Lobby_Base<Lobby_Achievement>
{
	public LLState_Lobby_Achievement(bool startup_setactive = false) : base(startup_setactive){}
}
