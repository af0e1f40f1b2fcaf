using System;

/// <summary>
/// One draw of the gacha list (GetGachaList): its id, the page (group) it is shown on, its price,
/// what it is paid with ("Point" or "Stone") and how many cards one draw hands out.
/// </summary>
[Serializable]
public class Gachasetting : ISetting
{
	public int gachaId { get; set; }
	public int groupId { get; set; }
	public string PriceType { get; set; }
	/// <summary>The price of the whole draw (all dischargeNumber cards).</summary>
	public int Price { get; set; }
	/// <summary>The cost shown in the confirmation dialog.</summary>
	public int cost { get; set; }
	public int dischargeNumber { get; set; }

	/// <summary>
	/// The id as text, as the production info keeps it; the same value as gachaId, which is the only
	/// id the server sends.
	/// </summary>
	public string GachaId { get { return gachaId.ToString(); } }
}
