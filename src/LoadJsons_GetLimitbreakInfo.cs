using System.Collections.Generic;

/// <summary>
/// Asks what the next limit break of a card costs (api GetLimitbreakInfo); the rows are read with
/// ISettingGetter&lt;JsonData_GetLimitbreakInfo, LimitbreakInfo&gt;.
/// </summary>
public class LoadJsons_GetLimitbreakInfo : ILoadJsonUserNlib<JsonData_GetLimitbreakInfo, LimitbreakInfo>
{
	public System.Action onFinish;

	/// <summary>Master id of the card.</summary>
	public int inventory_id;
	/// <summary>The card's limit break count now.</summary>
	public int limitbreak_count;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetLimitbreakInfo.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("inventory_id", inventory_id);
		param.Add("limitbreak_count", limitbreak_count);
		return param;
	}

	public override void OnLoad()
	{
		if (onFinish != null)
		{
			onFinish();
		}
		base.OnLoad();
	}
}
