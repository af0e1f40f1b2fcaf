using System.Collections.Generic;

/// <summary>
/// Fetches the player's limit break material counts (api GetLimitbreakMaterialUserData); fetched
/// again by MonsterManager.Reload after every change of the cards.
/// </summary>
public class LoadJsons_GetLimitbreakMaterialUserData : ILoadJsonUserNlib<JsonData_GetLimitbreakMaterialUserData, LimitbreakMaterialUserData>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetLimitbreakMaterialUserData.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}
}
