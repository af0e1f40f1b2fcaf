/*
 * Empty dungeon sub-menu screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_DungeonSubMenu : Lobby_Basic<Lobby_DungeonSubMenu> {
}
