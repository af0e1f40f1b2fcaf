using System.Collections.Generic;

/// <summary>
/// Receives today's daily login bonus (GetLoginBonus): the server stamps the sheet and gives the
/// prize; the sheet goes to the LoginBonus screen, whose decorator builds it, and the owner profile is
/// loaded again with the next bonus date.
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
		// The profile holds when the next bonus is due; the lobby checks it to send the player back.
		OwnerProfileManager.Reload();
		base.OnLoad();
	}
}
