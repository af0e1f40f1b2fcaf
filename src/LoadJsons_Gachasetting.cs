using System;
using System.Collections.Generic;

/// <summary>
/// The gacha list (GetGachaList): every draw on offer, one Gachasetting row each.
/// </summary>
public class LoadJsons_Gachasetting : ILoadJsonUserNlib<JsonData_Gachasetting, Gachasetting>
{
	public Action onFinish;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetGachaList.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}

	public override void OnLoad()
	{
		base.OnLoad();
		if (onFinish != null) onFinish();
	}
}
