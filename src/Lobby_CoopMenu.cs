/*
 * Empty coop menu screen type; all its behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_CoopMenu : Lobby_Basic<Lobby_CoopMenu> {
}
