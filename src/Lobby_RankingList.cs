/*
 * Ranking list lobby screen with no members beyond Lobby_Basic of itself.
 */
using UnityEngine;

public class Lobby_RankingList : Lobby_Basic<Lobby_RankingList> {	
}
