using System;

/// <summary>
/// A treasure a quest can drop, with the box grades it comes in.
/// </summary>
[Serializable]
public class QuestRemuneTresure : QuestInfo
{
	public string name { get; set; }
	/// <summary>
	/// Comma list of grades: 1 bronze, 2 silver, 3 gold.
	/// </summary>
	public string level { get; set; }
}
