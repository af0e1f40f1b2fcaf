/*
 * Specializes LLState_Lobby_ChildBase for Lobby_OtherUserAgreement, forwarding startup_setactive,
 * which defaults to false.
 */
using UnityEngine;

public class LLState_Lobby_OtherUserAgreement : LLState_Lobby_ChildBase<Lobby_OtherUserAgreement>
{
	public LLState_Lobby_OtherUserAgreement(bool startup_setactive = false) : base(startup_setactive){}
}
