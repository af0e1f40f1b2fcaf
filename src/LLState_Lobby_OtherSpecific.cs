/*
 * Wraps Lobby_OtherSpecific in LLState_Lobby_ChildBase, handing startup_setactive, default false,
 * to the base.
 */
using UnityEngine;

public class LLState_Lobby_OtherSpecific : LLState_Lobby_ChildBase<Lobby_OtherSpecific>
{
	public LLState_Lobby_OtherSpecific(bool startup_setactive = false) : base(startup_setactive){}
}
