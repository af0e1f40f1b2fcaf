using System;

/// <summary>
/// The player's own profile as the server sends it (GetUserData): name and IDs, level and
/// experience, stamina, money and points, box sizes, counters for the header badges, and the
/// server's clock with the dates of the next login bonuses.
/// </summary>
[Serializable]
public class UserProfile : ISetting
{
	public string gameuserId { get; set; }
	/// <summary>The ID other players type to find this one; null until the server gives one.</summary>
	public int? userUid { get; set; }
	/// <summary>The ID as shown: twelve digits, as on the title.</summary>
	public string userUidD12
	{
		get { return string.Format("{0:D12}", userUid ?? 0); }
	}
	public string nickname { get; set; }

	public int level { get; set; }
	public long exp { get; set; }
	public int stamina { get; set; }
	public int maxStamina { get; set; }

	public int money { get; set; }
	public int freePoint { get; set; }
	public int paidPoint { get; set; }
	/// <summary>Free and paid points together.</summary>
	public int totalPaidPoint { get; set; }
	public int friendPoint { get; set; }

	public int maxFriend { get; set; }
	public int maxInventory { get; set; }
	public int mainDeckId { get; set; }

	public int presentNum { get; set; }
	public int FriendRequest { get; set; }

	/// <summary>The server's time when the profile was sent, with its time zone.</summary>
	public MyDateTime nowDataTime { get; set; }
	/// <summary>The start of the server's current day.</summary>
	public DateTime StartDateTime { get; set; }
	/// <summary>When the next daily login bonus is due; default when none is planned.</summary>
	public DateTime NormalNextLoginBonusDate { get; set; }
	/// <summary>When the next event login bonus is due; default when no event runs.</summary>
	public DateTime EventNextLoginBonusDate { get; set; }

	public DateTime NowDateTime
	{
		get { return nowDataTime != null ? nowDataTime.datetime : default(DateTime); }
	}
}
