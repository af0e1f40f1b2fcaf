using System;

/// <summary>
/// Evolution master, keyed by the master id of the card that evolves: up to five material master
/// ids (empty = none), the master id it becomes and the gold it costs.
/// </summary>
[Serializable]
public class MstEvolution : ISetting
{
	public string material1 { get; set; }
	public string material2 { get; set; }
	public string material3 { get; set; }
	public string material4 { get; set; }
	public string material5 { get; set; }
	public string evolved_id { get; set; }
	public int synthetic_cost { get; set; }
}
