/*
 * Empty friend invite screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_FriendInvite : Lobby_Basic<Lobby_FriendInvite> {
}
