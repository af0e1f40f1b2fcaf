using System;

/// <summary>
/// One prize of a login bonus sheet: the stamp (day) it belongs to, its kind (0 card, 1/2 ball,
/// 3 coin, 5 friend points, 7 limit-break material, 8 trade ticket), the item and its name.
/// </summary>
[Serializable]
public class StampData : ISetting
{
	public int stamp { get; set; }
	public int category { get; set; }
	/// <summary>The monster ID of a card, or the material ID of a limit-break material.</summary>
	public int itemId { get; set; }
	public string name { get; set; }
}
