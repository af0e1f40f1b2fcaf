/*
 * Posts map_id, part_id and quest_id to the GetPlayRankData API; when loading ends, the
 * argument-less onFinish fires, then base.OnLoad.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Fetches the play rank of one quest through the GetPlayRankData API.
/// </summary>
public class LoadJsons_GetPlayRankData : ILoadJsonUserNlib<JsonData_GetPlayRankData, QuestPlayRankData>
{
	public int map_id;
	public int part_id;
	public int quest_id;
	public Action onFinish;

	public override string getMyApiName() {
		return ApiTarget.Name.GetPlayRankData.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter() {
		return new Dictionary<string, object>() {
			{ "map_id", map_id },
			{ "part_id", part_id },
			{ "quest_id", quest_id },
		};
	}

	public override void OnLoad() {
		// Unlike the shop product loader, this callback comes before base.OnLoad and gets no data
		// passed in.
		if (onFinish != null)
			onFinish();
		base.OnLoad();
	}
}
