using System;

/// <summary>
/// One thing inside a present: what kind (category), which one (itemId: the monster id of a card)
/// and how many.
/// </summary>
[Serializable]
public class PresentData
{
	public enum DataCategory
	{
		CARD = 0,
		PAID_POINT = 1,
		FREE_POINT = 2,
		MONEY = 3,
		ITEM = 4,
		FRIEND_POINT = 5,
		LIMITBREAK_MATERIAL = 7,
		TRADE_POINT = 8,
	}

	public DataCategory category { get; set; }
	public int itemId { get; set; }
	public int count { get; set; }
}
