using System;
using System.Collections.Generic;

/// <summary>
/// The present box (GetPresentBoxData). onFinish gets presentEmpty: false when the box was
/// loaded (it may hold no present), true when the server answered a status instead, in which case
/// onDataStatusAfter runs first.
/// </summary>
public class LoadJsons_GetPresentBox : ILoadJsonUserNlib<JsonData_PresentBox, PresentBoxData>
{
	public bool presentEmpty;
	public Action<bool> onFinish;
	public Action onDataStatusAfter;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetPresentBoxData.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		presentEmpty = true;
		if (onDataStatusAfter != null) onDataStatusAfter();
	}

	public override void OnLoad()
	{
		base.OnLoad();
		if (onFinish != null) onFinish(presentEmpty);
	}
}
