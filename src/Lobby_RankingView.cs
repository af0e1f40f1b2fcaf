/*
 * Ranking view lobby screen with no members beyond Lobby_Basic of itself.
 */
using UnityEngine;

public class Lobby_RankingView : Lobby_Basic<Lobby_RankingView> {	
}
