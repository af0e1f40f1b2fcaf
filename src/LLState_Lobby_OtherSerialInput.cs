/*
 * Binds LLState_Lobby_ChildBase to Lobby_OtherSerialInput, forwarding startup_setactive, which
 * defaults to false.
 */
using UnityEngine;

public class LLState_Lobby_OtherSerialInput : LLState_Lobby_ChildBase<Lobby_OtherSerialInput>
{
	public LLState_Lobby_OtherSerialInput(bool startup_setactive = false) : base(startup_setactive){}
}
