using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Sends a friend request to gameuser_id. data_status keeps the server's answer (0 when the
/// request was sent); onFinish runs once the call is over.
/// </summary>
public class LoadJsons_RequestFriend : ILoadJsonUserNlib<JsonData_RequestFriend, JsonData>
{
	public string gameuser_id;
	public int data_status;

	public Action<LoadJsons_RequestFriend> onFinish;

	public override string getMyApiName()
	{
		return ApiTarget.Name.RequestFriend.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("gameuser_id", gameuser_id);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		data_status = status;
	}

	public override void OnLoad()
	{
		if (onFinish != null) onFinish(this);
		base.OnLoad();
	}
}
