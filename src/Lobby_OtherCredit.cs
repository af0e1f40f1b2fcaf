/*
 * Empty credit screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherCredit : Lobby_Basic<Lobby_OtherCredit> {
}
