using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Enters user_uid as the player who invited this player (once per player). A refusal goes to
/// onFailure with the data status; onFinish runs after it either way.
/// </summary>
public class LoadJsons_InviteUser : ILoadJsonUserNlib<JsonData_InviteUser, InviteUserData>
{
	public enum DataStatus
	{
		success = 0,
		/// <summary>An inviter is entered already, or the id is the player's own.</summary>
		invalid_invite = 261001,
		/// <summary>No player has this id.</summary>
		invalid_uid = 261002,
	}

	public int user_uid;

	public Action<int> onFailure;
	public Action<List<InviteUserData>> onFinish;

	public override string getMyApiName()
	{
		return ApiTarget.Name.InviteUser.ToString();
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
		if (onFailure != null) onFailure(status);
	}

	public override void OnLoad()
	{
		if (onFinish != null) onFinish(GetAll<InviteUserData>().Values.ToList());
		base.OnLoad();
	}
}
