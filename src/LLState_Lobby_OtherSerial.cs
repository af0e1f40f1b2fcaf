/*
 * Wraps Lobby_OtherSerial in LLState_Lobby_ChildBase; startup_setactive defaults false and passes
 * straight through.
 */
using UnityEngine;

public class LLState_Lobby_OtherSerial : LLState_Lobby_ChildBase<Lobby_OtherSerial>
{
	public LLState_Lobby_OtherSerial(bool startup_setactive = false) : base(startup_setactive){}
}
