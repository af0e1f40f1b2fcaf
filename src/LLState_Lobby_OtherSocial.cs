/*
 * LLState_Lobby_ChildBase over Lobby_OtherSocial; the constructor forwards startup_setactive,
 * false by default.
 */
using UnityEngine;

public class LLState_Lobby_OtherSocial : LLState_Lobby_ChildBase<Lobby_OtherSocial>
{
	public LLState_Lobby_OtherSocial(bool startup_setactive = false) : base(startup_setactive){}
}
