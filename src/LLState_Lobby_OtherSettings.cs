/*
 * Specializes LLState_Lobby_ChildBase for Lobby_OtherSettings; only startup_setactive, default
 * false, reaches the base.
 */
using UnityEngine;

public class LLState_Lobby_OtherSettings : LLState_Lobby_ChildBase<Lobby_OtherSettings>
{
	public LLState_Lobby_OtherSettings(bool startup_setactive = false) : base(startup_setactive){}
}
