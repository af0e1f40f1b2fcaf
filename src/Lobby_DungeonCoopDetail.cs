/*
 * Empty dungeon coop detail screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_DungeonCoopDetail : Lobby_Basic<Lobby_DungeonCoopDetail> {
}
