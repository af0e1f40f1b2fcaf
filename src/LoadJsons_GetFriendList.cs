using System;
using System.Collections.Generic;

/// <summary>
/// Fetches the friend list (friend_status 1) or the friend requests received (friend_status 3) as
/// one GetFriendList row. update_flag 1 lets the server mark the entries as seen.
/// </summary>
public class LoadJsons_GetFriendList : ILoadJsonUserNlib<JsonData_GetFriendList, GetFriendList>
{
	public int friend_status;
	public int update_flag;

	/// <summary>Runs when the list has arrived without a data status.</summary>
	public Action<GetFriendList> onFinish;
	/// <summary>Runs instead of onFinish when the server answers with a data status.</summary>
	public Action<int> onDataStatusAfter;

	private int data_status;

	public GetFriendList getFriendList
	{
		get { return Get<GetFriendList>("0"); }
	}

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetFriendList.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("friend_status", friend_status);
		param.Add("update_flag", update_flag);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		data_status = status;
	}

	public override void OnLoad()
	{
		if (data_status > 0)
		{
			if (onDataStatusAfter != null) onDataStatusAfter(data_status);
		}
		else if (onFinish != null)
		{
			onFinish(getFriendList);
		}
		base.OnLoad();
	}
}
