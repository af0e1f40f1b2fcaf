/*
 * Serializable record of one ranking score reward. Each of the six properties reads and writes one
 * private field. need_score starts at -1, while group, total score, category, id and count start
 * at zero.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RankingScoreReward : ISetting{
	private int mGroupId;
	private long mTotalScore;
	private int mCategory;
	private int mId;
	private int mCount;
	private int mNeedScore = -1;
	public int reward_group_id{ get{ return mGroupId; } set{ mGroupId = value; } }
	public long reward_total_score{ get{ return mTotalScore; } set{ mTotalScore = value; } }
	public int reward_category{ get{ return mCategory; } set{ mCategory = value; } }
	public int reward_id{ get{ return mId; } set{ mId = value; } }
	public int reward_count{ get{ return mCount; } set{ mCount = value; } }
	public int need_score { get{ return mNeedScore; } set{ mNeedScore = value; } }
}
