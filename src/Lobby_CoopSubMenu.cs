/*
 * Empty coop sub-menu screen type; all its behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_CoopSubMenu : Lobby_Basic<Lobby_CoopSubMenu> {
}
