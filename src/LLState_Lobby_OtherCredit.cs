/*
 * LLState_Lobby_ChildBase over Lobby_OtherCredit; the constructor only forwards startup_setactive,
 * default false.
 */
using UnityEngine;

public class LLState_Lobby_OtherCredit : LLState_Lobby_ChildBase<Lobby_OtherCredit>
{
	public LLState_Lobby_OtherCredit(bool startup_setactive = false) : base(startup_setactive){}
}
