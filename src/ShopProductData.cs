using System;

/// <summary>
/// One product of a shop (GetShopProductList): what it is, its price and what it is paid with
/// (costType, ShopListBase.CostType), the layout it is shown in, its sale window and its icon.
/// </summary>
[Serializable]
public class ShopProductData : ISetting
{
	public string id { get; set; }
	public string name { get; set; }
	public string comment { get; set; }
	public int price { get; set; }
	public int costType { get; set; }
	public int layoutType { get; set; }
	/// <summary>Start and end of the sale; null leaves that side open.</summary>
	public MyDateTime startDate { get; set; }
	public MyDateTime endDate { get; set; }
	public string atlasName { get; set; }
	public string spriteName { get; set; }
}
