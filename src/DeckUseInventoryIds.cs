using System.Collections.Generic;

/// <summary>
/// The cards that sit in one of the player's teams (GetDeckDataAll): such cards may not be sold or
/// used as strengthening material.
/// </summary>
public static class DeckUseInventoryIds
{
	public static bool Contains(int userInventoryId)
	{
		// 0 marks an empty slot, never a card.
		if (userInventoryId == 0)
		{
			return false;
		}
		foreach (DeckData deck in ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll().Values)
		{
			if (deck.deckDataList != null && System.Array.IndexOf(deck.deckDataList, userInventoryId) >= 0)
			{
				return true;
			}
		}
		return false;
	}
}
