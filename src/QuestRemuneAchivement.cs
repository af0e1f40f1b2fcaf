using System;

/// <summary>
/// An achievement reward of a quest (bronze, silver or gold), shown on the reward screen.
/// </summary>
[Serializable]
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
