using System.Collections.Generic;

/// <summary>
/// Receives today's daily login bonus (GetLoginBonus): the server stamps the sheet and gives the
/// prize; the sheet goes to the LoginBonus screen, whose decorator builds it.
/// </summary>
public class LoadJsons_GetLoginBonus : ILoadJsonUserNlib<JsonData_GetLoginBonus, LoginBonusSeet>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetLoginBonus.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}

	public override void OnLoad()
	{
		if (LocationEntityBase<LoginBonus>.getInstance() != null) {
			LocationEntityBase<LoginBonus>.getInstance().SetSeet(Get<LoginBonusSeet>("0"));
		}
		base.OnLoad();
	}
}
