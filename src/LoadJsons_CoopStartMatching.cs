using System;
using System.Collections.Generic;

/// <summary>
/// Opens a co-op room for the chosen quest and deck (StartMatching); row "0" tells the room
/// server to connect to.
/// </summary>
public class LoadJsons_CoopStartMatching : ILoadJsonUserNlib<JsonData_CoopStartMatching, CoopStartMatching>
{
	/// <summary>APEvent_Lobby_Coop.FilterType: who may find the room.</summary>
	public int filterType;
	public string location_info;
	public int select_deck;
	public string map_id;
	public string part_id;
	public string quest_id;

	public Action<int> onDataStatusAfter;

	public override string getMyApiName() { return ApiTarget.Name.StartMatching.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("filterType", filterType);
		if (location_info != null)
		{
			param.Add("location_info", location_info);
		}
		param.Add("select_deck", select_deck);
		param.Add("map_id", map_id);
		param.Add("part_id", part_id);
		param.Add("quest_id", quest_id);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		if (onDataStatusAfter != null) onDataStatusAfter(status);
	}
}
