/*
 * Empty issued-ID screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherIdIssued : Lobby_Basic<Lobby_OtherIdIssued> {
}
