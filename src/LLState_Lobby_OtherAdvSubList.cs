/*
 * Specializes LLState_Lobby_ChildBase for Lobby_OtherAdvSubList; startup_setactive, default false,
 * passes unchanged.
 */
using UnityEngine;

public class LLState_Lobby_OtherAdvSubList : LLState_Lobby_ChildBase<Lobby_OtherAdvSubList>
{
	public LLState_Lobby_OtherAdvSubList(bool startup_setactive = false) : base(startup_setactive){}
}
