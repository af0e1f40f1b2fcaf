/*
 * Binds LLState_Lobby_ChildBase to Lobby_OtherIdUnissued, handing startup_setactive, default
 * false, to the base.
 */
using UnityEngine;

public class LLState_Lobby_OtherIdUnissued : LLState_Lobby_ChildBase<Lobby_OtherIdUnissued>
{
	public LLState_Lobby_OtherIdUnissued(bool startup_setactive = false) : base(startup_setactive){}
}
