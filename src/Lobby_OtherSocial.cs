/*
 * Empty social screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherSocial : Lobby_Basic<Lobby_OtherSocial> {
}
