using System;

/// <summary>
/// One row of the experience table of the cards, keyed by level: total_exp&lt;rare&gt; is the total
/// experience a card of that rarity needs to reach the level (0 = the rarity stops before it).
/// </summary>
[Serializable]
public class MstBuildUp : ISetting
{
	public int total_exp1 { get; set; }
	public int total_exp2 { get; set; }
	public int total_exp3 { get; set; }
	public int total_exp4 { get; set; }
	public int total_exp5 { get; set; }
	public int total_exp6 { get; set; }
}
