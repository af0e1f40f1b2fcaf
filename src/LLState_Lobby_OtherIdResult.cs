/*
 * Wraps Lobby_OtherIdResult in LLState_Lobby_ChildBase; startup_setactive defaults false and
 * passes straight through.
 */
using UnityEngine;

public class LLState_Lobby_OtherIdResult : LLState_Lobby_ChildBase<Lobby_OtherIdResult>
{
	public LLState_Lobby_OtherIdResult(bool startup_setactive = false) : base(startup_setactive){}
}
