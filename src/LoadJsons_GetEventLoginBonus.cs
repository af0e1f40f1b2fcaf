using System.Collections.Generic;

/// <summary>
/// Receives today's event login bonus (GetEventLoginBonus) while an event runs; with none the reply
/// has no sheet. data_status 0 is success.
/// </summary>
public class LoadJsons_GetEventLoginBonus : ILoadJsonUserNlib<JsonData_GetEventLoginBonus, LoginBonusSeet>
{
	public int data_status;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetEventLoginBonus.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}

	public override void OnDataStatus(int status)
	{
		data_status = status;
	}

	/// <summary>The sheet received, or null when there was none.</summary>
	public static LoginBonusSeet GetLoginBonusData(int index)
	{
		var loader = ILoadJsonUserDefault<JsonData_GetEventLoginBonus>.GetInstance();
		return loader != null ? loader.Get<LoginBonusSeet>(index.ToString()) : null;
	}

	public override void OnLoad()
	{
		if (LocationEntityBase<LoginEventBonus>.getInstance() != null) {
			LocationEntityBase<LoginEventBonus>.getInstance().SetSeet(Get<LoginBonusSeet>("0"));
		}
		base.OnLoad();
	}
}
