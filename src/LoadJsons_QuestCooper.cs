using System.Collections.Generic;

/// <summary>
/// Fetches the helpers offered for a quest through the GetHelperList API.
/// </summary>
public class LoadJsons_QuestCooper : ILoadJsonUserNlib<JsonData_QuestCooper, QuestCooper>
{
	public override string getMyApiName() {
		return ApiTarget.Name.GetHelperList.ToString();
	}

	/// <summary>
	/// Numbers the helpers in reply order, since the list rows are named and sorted by index.
	/// </summary>
	protected override void setParamExtension(ref ISetting val)
	{
		val.index = data_object_type_count.ToString();
		base.setParamExtension(ref val);
	}

	protected override Dictionary<string, object> getNlibPostParameter() {
		return new Dictionary<string, object>();
	}
}
