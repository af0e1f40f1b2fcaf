/*
 * Empty other-menu friend invite screen type relying on Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherFriendInvite : Lobby_Basic<Lobby_OtherFriendInvite> {
}
