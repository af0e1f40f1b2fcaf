/*
 * Binds LLState_Lobby_ChildBase to Lobby_OtherFund; the constructor just forwards
 * startup_setactive, default false.
 */
using UnityEngine;

public class LLState_Lobby_OtherFund : LLState_Lobby_ChildBase<Lobby_OtherFund>
{
	public LLState_Lobby_OtherFund(bool startup_setactive = false) : base(startup_setactive){}
}
