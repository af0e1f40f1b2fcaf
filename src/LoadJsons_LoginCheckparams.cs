using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Logs the saved account in (Login, or Login2 with the device parameters). The reply carries the
/// session, which LoadJsonsNlib has already taken into Account; the row is the reply itself.
/// </summary>
public class LoadJsons_LoginCheckparams : ILoadJsonUserNlib<JsonData_LoginCheckparams, LoginCheckparams>
{
	public NlibAccountPostParameter nlibAccountPostParameter = new NlibAccountPostParameter();

	public override string getMyApiName()
	{
		if (LoaderSetting.instance.USE_GARRIREX_IXDARIO) {
			return ApiTarget.Name.Login2.ToString();
		} else {
			return ApiTarget.Name.Login.ToString();
		}
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return nlibAccountPostParameter.LoginParameter();
	}

	/// <summary>
	/// The login goes ahead of the queued calls: a call that failed for want of it (a lost session, a
	/// takeover tried again) stays at the head of the queue until the login is done.
	/// </summary>
	public override bool isFastLoad()
	{
		return true;
	}

	/// <summary>
	/// The login itself needs no session, only an account saved on this device.
	/// </summary>
	protected override bool accessCheck()
	{
		return Account.isAccount;
	}

	/// <summary>
	/// Without an account there is nothing to log in with: the load ends without a request and the
	/// login check goes on to account creation.
	/// </summary>
	protected override void OnMissmatched()
	{
		Debug.Log(".OnMissmatched: no account");
		setLoaded(true);
	}

	public override void OnLoad()
	{
		Account.Activate(Get<LoginCheckparams>("0"));
		base.OnLoad();
	}
}
