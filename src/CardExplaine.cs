using System;

/// <summary>
/// A card's description, keyed by its master id.
/// </summary>
[Serializable]
public class CardExplaine : ISetting
{
	public string massage { get; set; }
}
