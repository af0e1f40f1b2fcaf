using System.Collections.Generic;

/// <summary>
/// Buys one shop product (BuyShopItem). The server takes its price; a refusal comes back as
/// data_status (271001 too many of the item, 271002 card box full, 271011 not enough points,
/// 271012 buy limit reached). The owner profile is reloaded after a purchase.
/// </summary>
public class LoadJsons_BuyShopItem : ILoadJsonUserNlib<JsonData_BuyShopItem, BuyShopItemResult>
{
	public string shop_product_id;
	public int data_status;

	public override string getMyApiName()
	{
		return ApiTarget.Name.BuyShopItem.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("shop_product_id", shop_product_id);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		data_status = status;
		base.OnDataStatus(status);
	}

	/// <summary>The purchase result, or null when the server sent none.</summary>
	public BuyShopItemResult getResult()
	{
		return Get<BuyShopItemResult>("0");
	}

	public override void OnLoad()
	{
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);
		base.OnLoad();
	}
}
