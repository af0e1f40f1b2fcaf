/*
 * Empty Twitter screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherTwitter : Lobby_Basic<Lobby_OtherTwitter> {
}
