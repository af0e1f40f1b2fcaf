using System;
using System.Collections.Generic;

/// <summary>
/// Lists the open co-op rooms a guest can join (GetMatchingList), filtered as the lobby's toggles
/// say: all, friends' rooms, or rooms near location_info.
/// </summary>
public class LoadJsons_CoopRoomInfo : ILoadJsonUserNlib<JsonData_CoopRoomInfo, CoopRoomInfo>
{
	/// <summary>APEvent_Lobby_Coop.FilterType.</summary>
	public int filterType;
	/// <summary>The player's location, sent for the near filter only.</summary>
	public string location_info;

	public Action<int> onDataStatusAfter;
	public Action onSuccess;

	int data_status;

	public override string getMyApiName() { return ApiTarget.Name.GetMatchingList.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("filterType", filterType);
		if (location_info != null)
		{
			param.Add("location_info", location_info);
		}
		return param;
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		data_status = status;
		if (onDataStatusAfter != null) onDataStatusAfter(status);
	}

	public override void OnLoad()
	{
		base.OnLoad();
		if (data_status == 0 && onSuccess != null) onSuccess();
	}
}
