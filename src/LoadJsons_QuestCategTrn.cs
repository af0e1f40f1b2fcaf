using System.Collections.Generic;

/// <summary>
/// Fetches the maps (categories) the player has opened through the GetMapList API.
/// </summary>
public class LoadJsons_QuestCategTrn : ILoadJsonUserNlib<QuestCategTrn, QuestCategTrn>
{
	public override string getMyApiName() {
		return ApiTarget.Name.GetMapList.ToString();
	}

	/// <summary>
	/// Copies mapId into index so entries are keyed by map.
	/// </summary>
	protected override void setParamExtension(ref ISetting val)
	{
		var v = val as QuestCategTrn;
		v.index = v.mapId;
		val = v;
		base.setParamExtension(ref val);
	}

	protected override Dictionary<string, object> getNlibPostParameter() {
		return new Dictionary<string, object>();
	}
}
