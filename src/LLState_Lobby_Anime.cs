/*
 * Lobby state for Lobby_Anime that keeps the shared lobby base behaviour unchanged.
 */
using UnityEngine;

public class LLState_Lobby_Anime : LLState_Lobby_Base<Lobby_Anime>
{
	public LLState_Lobby_Anime(bool startup_setactive = false) : base(startup_setactive){}
	
}
