using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Answers the friend request of gameuser_id: consent 1 accepts (both become friends), 0 refuses.
/// A refusal of the server goes to onRegistFailure with the data status; onFinish runs after it
/// either way.
/// </summary>
public class LoadJsons_ReplyRequestFriend : ILoadJsonUserNlib<JsonData_ReplyRequestFriend, JsonData>
{
	public enum DataStatus
	{
		success = 0,
		/// <summary>The player's own friend list is full.</summary>
		max_value = 260011,
		/// <summary>The requester's friend list is full.</summary>
		max_value_target = 260012,
		/// <summary>The two are friends already.</summary>
		friend_regist = 260013,
		/// <summary>The request no longer exists.</summary>
		no_request = 260014,
	}

	public string gameuser_id;
	public int consent;

	public Action<int> onRegistFailure;
	public Action<LoadJsons_ReplyRequestFriend> onFinish;

	public override string getMyApiName()
	{
		return ApiTarget.Name.ReplyRequestFriend.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("gameuser_id", gameuser_id);
		param.Add("consent", consent);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		if (onRegistFailure != null) onRegistFailure(status);
	}

	public override void OnLoad()
	{
		if (onFinish != null) onFinish(this);
		base.OnLoad();
	}
}
