using System;

/// <summary>
/// The reply of a shop purchase (BuyShopItem): the name of what was bought.
/// </summary>
[Serializable]
public class BuyShopItemResult : ISetting
{
	public string name { get; set; }
}
