/*
 * Empty friend notice screen type relying only on Lobby_Basic.
 */
using UnityEngine;

public class Lobby_FriendNotice : Lobby_Basic<Lobby_FriendNotice> {
}
