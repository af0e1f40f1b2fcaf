/*
 * Data holder for one rank-range reward: rank type, bounds, reward group and items.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingRankRewardBox
{
	public int rank_type { get; set; }
	public int rank_from { get; set; }
	public int rank_to { get; set; }
	public int reward_group_id { get; set; }

	public List<RankingRankRewardBoxItem> reward_item_list;
}
