/*
 * Specializes LLState_Lobby_ChildBase for Lobby_OtherInquiry; the constructor forwards
 * startup_setactive, default false.
 */
using UnityEngine;

public class LLState_Lobby_OtherInquiry : LLState_Lobby_ChildBase<Lobby_OtherInquiry>
{
	public LLState_Lobby_OtherInquiry(bool startup_setactive = false) : base(startup_setactive){}
}
