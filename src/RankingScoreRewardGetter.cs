/*
 * Empty getter typed to RankingScoreReward; all members come from ISettingGetter.
 */
using UnityEngine;

public class RankingScoreRewardGetter : ISettingGetter<RankingScoreReward>{

}
