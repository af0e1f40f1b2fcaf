using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks the server for the account it holds for this device (FixCreateAccount, or
/// FixCreateAccount2 with the device parameters); the app_id sent is the one account creation
/// answered with (Account.createTmp). The account in the reply is saved.
/// </summary>
public class LoadJsons_FixCreateAccount : ILoadJsonUserNlib<JsonData_FixCreateAccount, LoginCheckparams>
{
	public NlibAccountPostParameter nlibAccountPostParameter = new NlibAccountPostParameter();

	public override string getMyApiName()
	{
		if (LoaderSetting.instance.USE_GARRIREX_IXDARIO) {
			return ApiTarget.Name.FixCreateAccount2.ToString();
		} else {
			return ApiTarget.Name.FixCreateAccount.ToString();
		}
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return nlibAccountPostParameter.LoginParameter();
	}

	/// <summary>No session is needed: the account is not known to this device yet.</summary>
	protected override bool accessCheck()
	{
		return true;
	}

	public override void OnLoad()
	{
		var row = Get<LoginCheckparams>("0");
		if (row != null && !string.IsNullOrEmpty(row.gameuser_id)) {
			LoginCheckparams param = Account.Param;
			param.app_id = row.app_id;
			param.gameuser_id = row.gameuser_id;
			param.password = row.password;
			Account.SaveAccount(param);
			Account.createTmp = null;
			if (row.tutorial_state) {
				Account.ForceEndTutorial();
			}
		}
		LLState_FixCreateAccount.OnConnected();
		base.OnLoad();
	}
}
