/*
 * Empty friend input screen type relying entirely on Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherFriendInput : Lobby_Basic<Lobby_OtherFriendInput> {
}
