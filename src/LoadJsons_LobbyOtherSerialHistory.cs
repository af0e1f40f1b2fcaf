/*
 * Calls GetSerialCodeHistoryList with no parameters; after base.OnLoad, onFinish receives
 * GetAll<LobbyOtherSerialHistory>() if set. JsonData_LobbyOtherSerialHistory, at the end, is an
 * empty JsonData subclass serving as the loader's first type argument.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// シリアル入力履歴: hands the entered codes to onFinish once loaded.
/// </summary>
public class LoadJsons_LobbyOtherSerialHistory : ILoadJsonUserNlib<JsonData_LobbyOtherSerialHistory, LobbyOtherSerialHistory>
{
	public Action<Dictionary<string, LobbyOtherSerialHistory>> onFinish;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetSerialCodeHistoryList.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}

	public override void OnLoad()
	{
		base.OnLoad();
		if (onFinish != null)
		{
			onFinish(GetAll<LobbyOtherSerialHistory>());
		}
	}
}

public class JsonData_LobbyOtherSerialHistory : LitJson.JsonData { }
