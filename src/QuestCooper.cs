using System;

/// <summary>
/// A helper (co-op partner) offered for a quest: a friend (type 2) or another player, with the
/// friend points the help gives.
/// </summary>
[Serializable]
public class QuestCooper : FriendData
{
	public int point { get; set; }
	public int type { get; set; }
}
