/*
 * Empty Lobby_OtherSpecific screen type relying entirely on Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherSpecific : Lobby_Basic<Lobby_OtherSpecific> {
}
