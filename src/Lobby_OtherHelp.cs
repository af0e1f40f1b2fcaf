/*
 * Empty help screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherHelp : Lobby_Basic<Lobby_OtherHelp> {
}
