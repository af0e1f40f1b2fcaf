using System;
using System.Collections.Generic;

/// <summary>
/// Looks a player up by the user id they show (user_uid). A player who cannot be asked is
/// reported through onNotFound with the data status; onFinish runs after it either way, with the
/// found player or null.
/// </summary>
public class LoadJsons_SearchUserFromUid : ILoadJsonUserNlib<JsonData_SearchUserFromUid, FindFriendData>
{
	public enum DataStatus
	{
		success = 0,
		/// <summary>No player has this id; the player's own id gets it as well.</summary>
		not_found = 260001,
		friend_already = 260002,
		friend_request_already = 260003,
	}

	public int user_uid;

	public Action<int> onNotFound;
	public Action<FindFriendData> onFinish;

	public FindFriendData findFriendData
	{
		get { return Get<FindFriendData>("0"); }
	}

	public override string getMyApiName()
	{
		return ApiTarget.Name.SearchUserFromUid.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("user_uid", user_uid);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		if (onNotFound != null) onNotFound(status);
	}

	public override void OnLoad()
	{
		if (onFinish != null) onFinish(findFriendData);
		base.OnLoad();
	}
}
