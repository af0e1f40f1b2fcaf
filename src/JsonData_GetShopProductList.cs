using LitJson;

/// <summary>
/// Key of the shop product list loader; the rows are ShopProductData.
/// </summary>
public class JsonData_GetShopProductList : JsonData
{
}
