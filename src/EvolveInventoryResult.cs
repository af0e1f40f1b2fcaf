using System;

/// <summary>
/// Result of an evolution (EvolveInventory): the user inventory id of the evolved card.
/// </summary>
[Serializable]
public class EvolveInventoryResult : ISetting
{
	public int evolvedUserInventoryId { get; set; }
}
