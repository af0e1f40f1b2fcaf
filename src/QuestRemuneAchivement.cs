/// <summary>
/// An achievement reward of a quest (bronze, silver or gold), shown on the reward screen.
/// Not serialized: a row part's data starts empty and is taken from its row (APEvent_Lobby_DungeonRemu_*.getdata).
/// </summary>
public class QuestRemuneAchivement : QuestInfo
{
	public string name { get; set; }
	/// <summary>
	/// Sprite of the grade icon: achieve_icon_gold, achieve_icon_silver or the bronze one.
	/// </summary>
	public string icon { get; set; }
	public string remuneration { get; set; }
	public string state_icon { get; set; }
}
