/*
 * Empty unissued-ID screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherIdUnissued : Lobby_Basic<Lobby_OtherIdUnissued> {
}
