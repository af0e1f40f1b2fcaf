using System.Collections.Generic;

/// <summary>
/// Closes the room of the current co-op status (CancelMatching) when the check-start panel is
/// left.
/// </summary>
public class LoadJsons_CoopCancelMatching : ILoadJsonUserNlib<JsonData_CoopCancelMatching, LitJson.JsonData>
{
	public override string getMyApiName() { return ApiTarget.Name.CancelMatching.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("room_id", APEvent_Lobby_Coop.CurrentStatus.mRoomId);
		param.Add("matching_id", APEvent_Lobby_Coop.CurrentStatus.mMatchingId);
		return param;
	}
}
