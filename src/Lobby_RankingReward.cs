/*
 * Ranking reward lobby screen with no members beyond Lobby_Basic of itself.
 */
using UnityEngine;

public class Lobby_RankingReward : Lobby_Basic<Lobby_RankingReward> {	
}
