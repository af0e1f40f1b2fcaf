using System;
using System.Collections.Generic;

/// <summary>
/// Fetches the missions with the player's progress (GetMissionDetailInfo), one MissionDetail row
/// each, in the order the list shows them.
/// </summary>
public class LoadJsons_MissionDetail : ILoadJsonUserNlib<JsonData_MissionDetail, MissionDetail>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetMissionDetailInfo.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}
}
