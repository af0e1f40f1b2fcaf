using System.Collections.Generic;

/// <summary>
/// Issues a new transfer ID and code for the logged-in account (StartTakeover); a code issued
/// before stops being valid.
/// </summary>
public class LoadJsons_TakeoverStart : ILoadJsonUserNlib<JsonData_TakeoverStart, TakeoverStart>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.StartTakeover.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}
}
