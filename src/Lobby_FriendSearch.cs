/*
 * Empty friend search screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_FriendSearch : Lobby_Basic<Lobby_FriendSearch> {
}
