using System;

/// <summary>
/// The reply of a draw (GachaMain): the cards drawn, in order.
/// </summary>
[Serializable]
public class GachaMainResult : ISetting
{
	/// <summary>One drawn card: its monster id, and whether the player had never owned it.</summary>
	public class Item
	{
		public int inventoryId { get; set; }
		public bool newFlag { get; set; }
	}

	public Item[] gachaResult { get; set; }
}
