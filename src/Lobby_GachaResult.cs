/*
 * Empty gacha result screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_GachaResult : Lobby_Basic<Lobby_GachaResult> {
}
