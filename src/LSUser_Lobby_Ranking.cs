/*
 * Names the rank and score reward JSON loader types for ranking.
 */
using System;

public class LSUser_Lobby_Ranking<T> : ILoadStreamUserCollection<T> {
	public override Type[] List(){
		return new Type[]{
			typeof(LoadJsons_RankingRankReward),
			typeof(LoadJsons_RankingScoreReward),
		};	
	}
}
