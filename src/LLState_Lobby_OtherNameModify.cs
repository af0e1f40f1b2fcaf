/*
 * LLState_Lobby_ChildBase over Lobby_OtherNameModify; startup_setactive, false unless given, goes
 * to the base.
 */
using UnityEngine;

public class LLState_Lobby_OtherNameModify : LLState_Lobby_ChildBase<Lobby_OtherNameModify>
{
	public LLState_Lobby_OtherNameModify(bool startup_setactive = false) : base(startup_setactive){}
}
