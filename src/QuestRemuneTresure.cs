/// <summary>
/// A treasure a quest can drop, with the box grades it comes in.
/// Not serialized: a row part's data starts empty and is taken from its row (APEvent_Lobby_DungeonRemu_*.getdata).
/// </summary>
public class QuestRemuneTresure : QuestInfo
{
	public string name { get; set; }
	/// <summary>
	/// Comma list of grades: 1 bronze, 2 silver, 3 gold.
	/// </summary>
	public string level { get; set; }
}
