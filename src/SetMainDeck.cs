/*
 * Sets which deck is the main one by posting its id and reports failure through onError before the
 * base error handling.
 */
using LitJson;
using System;
using System.Collections.Generic;

/// <summary>
/// メインデッキを設定するロード
/// </summary>
public class LoadJsons_SetMainDeck : ILoadJsonUserNlib<JsonData_SetMainDeck, JsonData>
{
    public Action onFinish = null;
    public Action onError = null;
    public string deck_id = null;

    /// <summary>
    /// APIの名称を返す
    /// </summary>
    /// <returns></returns>
    public override string getMyApiName()
    {
        return ApiTarget.Name.SetMainDeck.ToString();
    }

    // IFormデータはPOST時に設定されてるパラメータを送る
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("deck_id", deck_id);
        return param;
    }

    /// <summary>
    /// エラー
    /// </summary>
    /// <param name="message"></param>
    public override void OnError(object message)
    {
        if (onError != null) { onError(); }
        base.OnError(message);
    }

    /// <summary>
    /// パース完了
    /// </summary>
    public override void OnLoad()
    {
        // The owner profile reload is queued on every OnLoad, with no status check and before
        // onFinish, so the caller's callback runs after the refresh has been requested.
        LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);
        if (onFinish != null) { onFinish(); }
        base.OnLoad();
    }
}
public class JsonData_SetMainDeck : JsonData { }
