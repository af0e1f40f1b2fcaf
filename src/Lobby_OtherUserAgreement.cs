/*
 * Empty user agreement screen type relying entirely on Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherUserAgreement : Lobby_Basic<Lobby_OtherUserAgreement> {
}
