/*
 * Empty dungeon remuneration screen type relying only on Lobby_Basic.
 */
using UnityEngine;

public class Lobby_DungeonRemuneration : Lobby_Basic<Lobby_DungeonRemuneration> {
}
