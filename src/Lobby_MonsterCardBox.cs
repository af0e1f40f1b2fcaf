/*
 * Empty monster card box screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_MonsterCardBox : Lobby_Basic<Lobby_MonsterCardBox> {
}
