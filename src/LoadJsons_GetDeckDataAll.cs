using System.Collections.Generic;

/// <summary>
/// Fetches every team of the player (api GetDeckDataAll); read back with
/// ISettingGetter&lt;JsonData_GetDeckDataAll, DeckData&gt;.
/// </summary>
public class LoadJsons_GetDeckDataAll : ILoadJsonUserNlib<JsonData_GetDeckDataAll, DeckData>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetDeckDataAll.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}
}
