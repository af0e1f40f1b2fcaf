using System;
using System.Collections.Generic;

/// <summary>
/// Fetches the player's InviteTopData; the screens read it through
/// ISettingGetter&lt;JsonData_GetInviteTopData, InviteTopData&gt; once onFinish runs.
/// </summary>
public class LoadJsons_GetInviteTopData : ILoadJsonUserNlib<JsonData_GetInviteTopData, InviteTopData>
{
	public Action onFinish;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetInviteTopData.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}

	public override void OnLoad()
	{
		if (onFinish != null) onFinish();
		base.OnLoad();
	}
}
