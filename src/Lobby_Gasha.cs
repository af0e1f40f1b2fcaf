/*
 * Empty Lobby_Gasha screen type relying entirely on Lobby_Basic behavior.
 */
using UnityEngine;

public class Lobby_Gasha : Lobby_Basic<Lobby_Gasha> {
}
