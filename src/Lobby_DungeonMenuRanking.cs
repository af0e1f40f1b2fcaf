/*
 * Dungeon menu ranking lobby screen, holding its GameObjects in a map keyed by object type.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lobby_DungeonMenuRanking : Lobby_Basic<Lobby_DungeonMenuRanking>
{
	public Dictionary<APEvent_Lobby_DungeonMenuRanking.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_DungeonMenuRanking.objectType, GameObject>();
}
