using System;

/// <summary>
/// One player as the friend screens show them: a friend, a player who sent a request, or a search
/// result. The leaders carry the master id in inventoryId and mstId.
/// </summary>
[Serializable]
public class FriendData : ISetting
{
	public string gameuserId { get; set; }
	public string nickname { get; set; }
	public int level { get; set; }
	/// <summary>Nonzero while the entry is new to the player (not yet seen in the list).</summary>
	public int flag { get; set; }
	public MyDateTime lastLoginDate { get; set; }
	public TrnMonster inventoryLeader { get; set; }
	public TrnMonster inventorySubLeader { get; set; }

	/// <summary>
	/// Time since the last login measured against the server time, e.g. "3時間前".
	/// </summary>
	public string timeAgoString
	{
		get { return FriendItemBase.GetTimeAgoString(lastLoginDate.elapsedTime); }
	}
}
