/*
 * Runs the initial game setup call, which posts only an inventory id and stores nothing beyond the
 * empty InitGameResult.
 */
using LitJson;
using System;
using System.Collections.Generic;

public class JsonData_InitGameDummy : JsonData { }

/// <summary>
/// ゲーム初期設定
/// </summary>
public class LoadJsons_InitGame : ILoadJsonUserNlib<JsonData_InitGameDummy, InitGameResult>
{
	public int sendInventoryId;

	void Awake()
	{
		// Awake fills in the default before any request; a caller can overwrite the public field
		// afterwards to post another id.
		sendInventoryId = 254;
	}

	/// <summary>
	/// APIの名称を返す
	/// </summary>
	/// <returns></returns>
	public override string getMyApiName(){return ApiTarget.Name.InitGame.ToString(); }
	
	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("inventory_id",sendInventoryId);
		return param;
	}
}

// データ保存用クラス
[Serializable]
public class InitGameResult : ISetting
{
}
