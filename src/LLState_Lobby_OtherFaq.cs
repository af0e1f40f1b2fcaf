/*
 * Wraps Lobby_OtherFaq in LLState_Lobby_ChildBase; startup_setactive goes to the base, false by
 * default.
 */
using UnityEngine;

public class LLState_Lobby_OtherFaq : LLState_Lobby_ChildBase<Lobby_OtherFaq>
{
	public LLState_Lobby_OtherFaq(bool startup_setactive = false) : base(startup_setactive){}
}
