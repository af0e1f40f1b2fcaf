/*
 * Empty Lobby_OtherFund screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherFund : Lobby_Basic<Lobby_OtherFund> {
}
