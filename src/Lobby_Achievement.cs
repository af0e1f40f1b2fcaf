/*
 * Empty lobby screen type that inherits all behavior from Lobby_Basic, typed as itself.
 */
using UnityEngine;

public class Lobby_Achievement : Lobby_Basic<Lobby_Achievement> {
}
