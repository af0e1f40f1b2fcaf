using System.Collections.Generic;

/// <summary>
/// Fetches the list of limit break materials (api GetLimitbreakMaterialInfo), loaded once with the
/// masters by MonsterManager.
/// </summary>
public class LoadJsons_GetLimitbreakMaterialInfo : ILoadJsonUserNlib<JsonData_GetLimitbreakMaterialInfo, LimitbreakMaterialInfo>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetLimitbreakMaterialInfo.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}
}
