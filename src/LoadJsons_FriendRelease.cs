/*
 * Posts gameuser_id as the only parameter under ApiTarget.Name.FriendRelease's name; when the load
 * completes, onFinish receives this loader before base.OnLoad runs.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Ends the friendship with gameuser_id, on both sides.
/// </summary>
public class LoadJsons_FriendRelease : ILoadJsonUserNlib<JsonData_FriendRelease, JsonData>
{
	public string gameuser_id;

	public Action<LoadJsons_FriendRelease> onFinish;

	public override string getMyApiName()
	{
		return ApiTarget.Name.FriendRelease.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("gameuser_id", gameuser_id);
		return param;
	}

	public override void OnLoad()
	{
		// Null onFinish is skipped; the callback always runs ahead of base.OnLoad.
		if (onFinish != null) onFinish(this);
		base.OnLoad();
	}
}
