using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Takes the reward of a cleared mission (GetMissionPrize); onFinish runs once the call is over.
/// </summary>
public class LoadJsons_GetMissionPrize : ILoadJsonUserNlib<JsonData_GetMissionPrize, JsonData>
{
	public int mission_id;

	public Action onFinish;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetMissionPrize.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("mission_id", mission_id);
		return param;
	}

	public override void OnLoad()
	{
		if (onFinish != null) onFinish();
		base.OnLoad();
	}
}
