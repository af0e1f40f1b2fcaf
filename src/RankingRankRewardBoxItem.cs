/*
 * Data holder for one reward entry: category, id and count.
 */
using UnityEngine;

public class RankingRankRewardBoxItem
{
	public int reward_category { get; set; }
	public int reward_id { get; set; } 
	public int reward_count { get; set; } 

}
