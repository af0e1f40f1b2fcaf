/*
 * Empty settings screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherSettings : Lobby_Basic<Lobby_OtherSettings> {
}
