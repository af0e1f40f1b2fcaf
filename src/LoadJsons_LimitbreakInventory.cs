using System.Collections.Generic;

/// <summary>
/// Raises the limit break count of one card (api LimitbreakInventory). The server takes the price and
/// the materials that GetLimitbreakInfo named for the card's current count.
/// </summary>
public class LoadJsons_LimitbreakInventory : ILoadJsonUserNlib<JsonData_LimitbreakInventoryResult, LimitbreakInventoryResult>
{
	public System.Action<LimitbreakInventoryResult> onFinish;

	/// <summary>User inventory id of the card to break.</summary>
	public int base_id;

	LimitbreakInventoryResult _result;

	public override string getMyApiName()
	{
		return ApiTarget.Name.LimitbreakInventory.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("base_id", base_id);
		return param;
	}

	protected override void setParamExtension(ref ISetting val)
	{
		_result = val as LimitbreakInventoryResult;
		base.setParamExtension(ref val);
	}

	/// <summary>
	/// onFinish gets null when the reply held no row. The money and the material counts changed, so
	/// the profile is fetched again.
	/// </summary>
	public override void OnLoad()
	{
		if (onFinish != null)
		{
			onFinish(_result);
			LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile, 0);
		}
		base.OnLoad();
	}
}
