/*
 * Empty FAQ screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherFaq : Lobby_Basic<Lobby_OtherFaq> {
}
