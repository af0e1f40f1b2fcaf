using LitJson;

/// <summary>
/// Key of the shop purchase loader; its reply holds one BuyShopItemResult row.
/// </summary>
public class JsonData_BuyShopItem : JsonData
{
}
