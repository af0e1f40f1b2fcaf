/*
 * Posts the push notification setting and records the status code the server reports. The response
 * has no fields of its own, so GameSetting stays empty.
 */
using LitJson;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲーム設定保存
/// </summary>
public class LoadJsons_GameSetting : ILoadJsonUserNlib<JsonData_GameSetting, GameSetting>
{

    #region ステータス
    public enum DataStatus
    {
        no_master = 240001,
        unknown_error = 999999,
    }

    public string push_notification;

    public int data_status;
    #endregion
    /// <summary>
    /// APIの名称を返す
    /// </summary>
    /// <returns></returns>
    public override string getMyApiName() { return ApiTarget.Name.GameSetting.ToString(); }

    // IFormデータはPOST時に設定されてるパラメータを送る
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("push_notification", push_notification);
        return param;
    }

    public override void OnDataStatus(int status)
    {
        data_status = status;
    }

    protected override void setParamExtensionParseBefore<Tresult>(ref Tresult val)
    {
        base.setParamExtensionParseBefore(ref val);

        try
        {
            // Casts the response to JsonData and assigns it back to val, so the base parsing goes
            // on with the same object; any exception is only logged.
            JsonData json = val as JsonData;
            val = json as Tresult;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogErrorFormat("{0}", e);
        }
    }
}

public class JsonData_GameSetting : JsonData { }

[Serializable]
public class GameSetting : ISetting
{

}
