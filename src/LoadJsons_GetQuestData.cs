using System.Collections.Generic;

/// <summary>
/// Fetches the running quest of the player through the GetQuestData API, when a broken-off
/// battle is resumed.
/// </summary>
public class LoadJsons_GetQuestData : ILoadJsonUserNlib<JsonData_GetQuestDataDummy, GetQuestDataResult>
{
	public override string getMyApiName() {
		return ApiTarget.Name.GetQuestData.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter() {
		return new Dictionary<string, object>();
	}
}
