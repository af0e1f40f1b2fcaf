/*
 * Specializes LLState_Lobby_ChildBase for Lobby_OtherHelp, forwarding startup_setactive, which
 * defaults to false.
 */
using UnityEngine;

public class LLState_Lobby_OtherHelp : LLState_Lobby_ChildBase<Lobby_OtherHelp>
{
	public LLState_Lobby_OtherHelp(bool startup_setactive = false) : base(startup_setactive){}
}
