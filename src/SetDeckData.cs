/*
 * Sends the member list for a deck id. When the call completes, it runs the caller's onFinish and,
 * if polling is set, queues a reload of all deck data. Callers fill deck_id and user_inventory_ids
 * before the request, and onError runs before the base error handling.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デッキデータを設定するロード
/// </summary>
public class LoadJsons_SetDeckData : ILoadJsonUserNlib<JsonData_SetDeckData, JsonData>
{
    public Action onFinish = null;
    public Action onError = null;
    public string deck_id = null;
    public string user_inventory_id = null;
    public List<string> user_inventory_ids = new List<string>();
    public bool polling = true;

    /// <summary>
    /// APIの名称を返す
    /// </summary>
    /// <returns></returns>
    public override string getMyApiName()
    {
        return ApiTarget.Name.SetDeckData.ToString();
    }

    // IFormデータはPOST時に設定されてるパラメータを送る
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("deck_id", deck_id);
        if (0 < user_inventory_ids.Count)
        {
            Debug.Log(string.Join("*", user_inventory_ids.ToArray()));
            // Ids are joined with an asterisk, so ["10","11","12"] is sent as "10*11*12"; an empty
            // list sends an empty string instead of leaving the key out.
            param.Add("user_inventory_ids", string.Join("*", user_inventory_ids.ToArray()));
        }
        else
        {
            param.Add("user_inventory_ids", string.Empty);
        }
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
        // onFinish runs before the deck reload is queued and before base.OnLoad.
        if (onFinish != null) { onFinish(); }
        if (polling)
        {
            LoadStreamPolling.Create<LoadJsons_GetDeckDataAll>(ILoadJsonUserDefault<JsonData_GetDeckDataAll>.GetInstance() as LoadJsons_GetDeckDataAll);
        }
        base.OnLoad();
    }
}
public class JsonData_SetDeckData : JsonData { }
