/*
 * Empty ID result screen type relying entirely on Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherIdResult : Lobby_Basic<Lobby_OtherIdResult> {
}
