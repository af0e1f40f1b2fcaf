using System;

/// <summary>
/// Play rank of a quest: the score thresholds of the ranks, the player's high score and rank
/// (0 not cleared, 1 to 5 = D to S), and the reward of each rank (result1 = S ... result5 = D).
/// Sent by GetPlayRankData and inside the EndQuest reply.
/// </summary>
[Serializable]
public class QuestPlayRankData : ISetting
{
	public RankSettingInfo rankSetting { get; set; }
	public HighScoreInfo highScore { get; set; }
	public RewordDataInfo result1 { get; set; }
	public RewordDataInfo result2 { get; set; }
	public RewordDataInfo result3 { get; set; }
	public RewordDataInfo result4 { get; set; }
	public RewordDataInfo result5 { get; set; }

	public class RankSettingInfo
	{
		public int score1 { get; set; }
		public int score2 { get; set; }
		public int score3 { get; set; }
		public int score4 { get; set; }
		public int score5 { get; set; }
	}

	public class HighScoreInfo
	{
		public int rank { get; set; }
		public int score { get; set; }
	}

	/// <summary>
	/// A rank's reward: reword is true once it has been obtained, isNew when this play obtained it.
	/// </summary>
	public class RewordDataInfo
	{
		public RewordDetailInfo rewardDetail { get; set; }
		public bool reword { get; set; }
		public bool isNew { get; set; }
	}

	public class RewordDetailInfo
	{
		/// <summary>
		/// Same codes as the other reward lists (RankingData.DataCategory).
		/// </summary>
		public enum DataCategory
		{
			Card = 0,
			ChargePoint = 1,
			NoChargePoint = 2,
			Money = 3,
			Item = 4,
			FriendPoint = 5,
			EvolutionMaterial = 7,
			TradeItem = 8,
		}

		public DataCategory category { get; set; }
		public string item_id { get; set; }
		public int count { get; set; }
	}
}
