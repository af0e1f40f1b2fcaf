/*
 * Posts shopId as shop_id, keeps every ShopProductData that setParamExtension receives in
 * productList in arrival order, and hands that list to onFinish after base.OnLoad.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The products of one shop (GetShopProductList), handed on in the order the server lists them.
/// </summary>
public class LoadJsons_GetShopProductList : ILoadJsonUserNlib<JsonData_GetShopProductList, ShopProductData>
{
	public string shopId;
	public Action<List<ShopProductData>> onFinish;

	private List<ShopProductData> productList = new List<ShopProductData>();

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetShopProductList.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("shop_id", shopId);
		return param;
	}

	protected override void setParamExtension(ref ISetting val)
	{
		// Values of other types are not collected but still go on to the base.
		var product = val as ShopProductData;
		if (product != null)
		{
			productList.Add(product);
		}
		base.setParamExtension(ref val);
	}

	public override void OnLoad()
	{
		// The base runs first, and onFinish then gets the loader's own list, not a copy.
		base.OnLoad();
		if (onFinish != null) onFinish(productList);
	}
}
