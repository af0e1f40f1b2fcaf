/*
 * Empty quest mode screen type; all behavior comes from Lobby_Basic.
 */
using UnityEngine;

public class Lobby_QuestMode : Lobby_Basic<Lobby_QuestMode> {
}
