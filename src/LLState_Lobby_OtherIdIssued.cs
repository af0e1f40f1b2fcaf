/*
 * LLState_Lobby_ChildBase over Lobby_OtherIdIssued; only startup_setactive, default false, reaches
 * the base.
 */
using UnityEngine;

public class LLState_Lobby_OtherIdIssued : LLState_Lobby_ChildBase<Lobby_OtherIdIssued>
{
	public LLState_Lobby_OtherIdIssued(bool startup_setactive = false) : base(startup_setactive){}
}
