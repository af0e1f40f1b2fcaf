/*
 * Empty friend list screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_FriendList : Lobby_Basic<Lobby_FriendList> {
}
