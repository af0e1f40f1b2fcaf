using UnityEngine;

/// <summary>
/// The quest mode screen of the lobby (Lobby_QuestMode), from which the dungeon map and co-op play
/// are chosen.
/// </summary>
public class LLState_Lobby_QuestMode : LLState_Lobby_Base<Lobby_QuestMode>
{
	public LLState_Lobby_QuestMode(bool startup_setactive = false) : base(startup_setactive){}
}
