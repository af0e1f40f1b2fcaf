using System;

/// <summary>
/// One team of the player (GetDeckDataAll): slot 0 is the leader, slots 1 to 8 the members, each a
/// user inventory id (0 = empty slot).
/// </summary>
[Serializable]
public class DeckData : ISetting
{
	public int deckId { get; set; }
	public int[] deckDataList { get; set; }
}
