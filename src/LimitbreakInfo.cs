using System;

/// <summary>
/// What the next limit break of a card costs (GetLimitbreakInfo): the price and up to five
/// materials (limit break material id and count; id 0 = no material).
/// </summary>
[Serializable]
public class LimitbreakInfo : ISetting
{
	public string inventoryId { get; set; }
	public int price { get; set; }
	public int limitbreakMaterialId1 { get; set; }
	public int limitbreakMaterialCount1 { get; set; }
	public int limitbreakMaterialId2 { get; set; }
	public int limitbreakMaterialCount2 { get; set; }
	public int limitbreakMaterialId3 { get; set; }
	public int limitbreakMaterialCount3 { get; set; }
	public int limitbreakMaterialId4 { get; set; }
	public int limitbreakMaterialCount4 { get; set; }
	public int limitbreakMaterialId5 { get; set; }
	public int limitbreakMaterialCount5 { get; set; }
}
