/*
 * Empty name-modify screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherNameModify : Lobby_Basic<Lobby_OtherNameModify> {
}
