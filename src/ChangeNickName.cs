/*
 * Sends a nickname change along with an auto-suffix flag. It records the status code the response
 * reports and keeps the nickname the server sends back under a fixed key, so
 * getChangeNickNameResult can read it later from the shared default instance. OnDataStatus must
 * run before OnLoad, because OnLoad reads data_status to decide whether to queue a refresh of the
 * owner profile.
 */
using LitJson;
using System;
using System.Collections.Generic;
/// <summary>
/// ニックネーム変更
/// </summary>
public class LoadJsons_ChangeNickName : ILoadJsonUserNlib<JsonData_ChangeNickName, JsonData>
{

	/// <summary>
	/// Defaults to 0, the success value, so OnLoad treats the call as a success if OnDataStatus
	/// never ran.
	/// </summary>
	public int data_status;

    #region id取得
    /// <summary>
    /// The one key that setParamExtensionParseBefore uses to store the result and that
    /// getChangeNickNameResult uses to read it back.
    /// </summary>
    private static readonly string INSTANCEID_KEY = "1";
    #endregion

    #region ステータス
    public enum DataStatus{
		success = 0,
		game_error = 110000,
		name_empty = 121001,
		no_changed = 121002,
		no_target = 121003,
		long_name = 121004,
		ng_name = 121005,
		ng_word = 121006,
		unknown_error = 999999,
	}

	public string nickname;
	public int send_auto_suffix;
	#endregion
	/// <summary>
	/// APIの名称を返す
	/// </summary>
	/// <returns></returns>
	public override string getMyApiName(){return ApiTarget.Name.ChangeNickName.ToString(); }

	// IFormデータはPOST時に設定されてるパラメータを送る
	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("nickname", nickname);
		// The flag goes out under the key auto_suffix, not under the field's own name.
		param.Add("auto_suffix",send_auto_suffix);
		return param;
	}
	/// <summary>
	/// パース前パラメータ取得処理
	/// </summary>
	/// <typeparam name="Tresult">T result.</typeparam>
	/// <param name="val">Value.</param>
	protected override void setParamExtensionParseBefore<Tresult>(ref Tresult val)
	{
		base.setParamExtensionParseBefore( ref val);

		try
		{
			// Reading the key or casting it to string throws when the response has no nickname or
			// a non-string one; the catch only logs it, so no result is stored.
			JsonData jsonName = (val as JsonData)["nickname"];
			this.Add<ChangeNickName>(INSTANCEID_KEY, new ChangeNickName()
				{
					nickname = (string)jsonName,
				});
			
        }catch(Exception e)
        {
            UnityEngine.Debug.LogErrorFormat("{0}", e);
        }
	}
	/// <summary>
	/// 	取得用
	/// </summary>
	public static ChangeNickName getChangeNickNameResult()
	{
		try{
			return ILoadJsonUserDefault<JsonData_ChangeNickName>.GetInstance().Get<ChangeNickName>(INSTANCEID_KEY);
		}catch(Exception e){
			UnityEngine.Debug.LogWarning(e);
			return null;
		}
	}

	public override void OnDataStatus(int status)
	{
		data_status = status;
	}

	/// <summary>
	/// パース完了
	/// </summary>
	public override void OnLoad()
	{
		switch(data_status){
		case (int)LoadJsons_ChangeNickName.DataStatus.success:
            // Only status 0 queues a polling reload of the owner profile through its shared
            // instance; every error code goes straight on to base.OnLoad.
            LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);
            break;
		}

        base.OnLoad();
    }
}
// データをシリアライズ化するのにそれぞれ必要
public class JsonData_ChangeNickName : JsonData { }

[Serializable]
public class ChangeNickName : ISetting
{
    public string nickname { get; set; }
}
