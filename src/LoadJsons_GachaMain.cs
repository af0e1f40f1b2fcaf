using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a gacha (GachaMain). The server picks the cards, takes the points or stones and adds the
/// cards to the card box; the owner profile is reloaded afterwards so the balances shown follow.
/// </summary>
public class LoadJsons_GachaMain : ILoadJsonUserNlib<JsonData_GachaMain, GachaMainResult>
{
	/// <summary>Statuses the server answers instead of a draw.</summary>
	public enum DataStatus
	{
		success = 0,
		not_enough_point = 241001,
		not_enough_stone = 241002,
		over_inventory = 241003,
		out_of_term = 241004,
	}

	public int gacha_id;
	public int discharge_number;

	public Action<GachaMainResult> onFinish;
	public Action onError;
	public Action<DataStatus> onWarning;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GachaMain.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("gacha_id", gacha_id);
		param.Add("discharge_number", discharge_number);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		if (onWarning != null) onWarning((DataStatus)status);
	}

	public override void OnError(object message)
	{
		// A caller with its own error dialog takes the error, and the loader (with its loading
		// indicator) goes; otherwise the retry dialog is shown.
		if (onError != null)
		{
			error = message;
			onError();
			Destroy(this);
			return;
		}
		base.OnError(message);
	}

	public override void OnLoad()
	{
		base.OnLoad();
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);
		if (onFinish != null) onFinish(Get<GachaMainResult>("0"));
	}

	/// <summary>
	/// Shows the dialog for a status the server answered instead of a draw (title, body and button
	/// label, split on commas); an unknown status shows the default text.
	/// </summary>
	public static void WarningMessage(DataStatus status)
	{
		string key = Enum.IsDefined(typeof(DataStatus), status) && status != DataStatus.success ? status.ToString() : "default";
		string[] texts = Messages.get(BackGroundFrame.getInstance().transform, "LoadJsons_GachaMain." + key).Split(',');
		DialogController.setActive(new string[] { texts[0], texts[1] }, new Dictionary<DialogController.selector, DialogController.Customize> {
			{ DialogController.selector.submit, new DialogController.Customize { text = texts[2], action = () => DialogController.setActive(false, false) } }
		});
	}
}
