/*
 * Empty state binding Lobby_DungeonMenuRanking to the dungeon child state base.
 */
using UnityEngine;

public class LLState_Lobby_DungeonMenuRanking : LLState_Lobby_DungeonChildBase<Lobby_DungeonMenuRanking> {
}
