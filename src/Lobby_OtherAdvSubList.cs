/*
 * Empty Lobby_OtherAdvSubList screen type relying entirely on Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherAdvSubList : Lobby_Basic<Lobby_OtherAdvSubList> {
}
