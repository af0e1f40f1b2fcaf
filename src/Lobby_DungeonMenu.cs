/*
 * Empty dungeon menu screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_DungeonMenu : Lobby_Basic<Lobby_DungeonMenu> {
}
