/*
 * Empty present box screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_PresentBox : Lobby_Basic<Lobby_PresentBox> {
}
