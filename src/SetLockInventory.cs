/*
 * Sends a lock or unlock flag for one user inventory id. When the call finishes without error, it
 * records the flag in a static dictionary shared by every instance. TrnMonster.locked checks that
 * dictionary first, so a lock change shows on held cards without reloading them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// オブジェクトのロックフラグを変更するロード
/// </summary>
public class LoadJsons_SetLockInventory : ILoadJsonUserNlib<JsonData_SetLockInventory, JsonData>
{
    public Action onFinish = null;
    public Action onError = null;
    public int user_inventory_id = 0;
    public int lock_flag = 0;

    /// <summary>
    /// Maps a user inventory id to the last lock_flag that was sent successfully; a later call for
    /// the same id replaces the entry.
    /// </summary>
    public static Dictionary<int, int> DictionaryLockInventory = new Dictionary<int, int>();
    /// <summary>
    /// ロックしたカードデータが有るか
    /// </summary>
    /// <param name="id">ユーザインベントリID</param>
    /// <returns>有る:true 無い:false</returns>
    public static bool IsHaveLockInventoryData(int id)
    {
        if (DictionaryLockInventory != null)
        {
            return DictionaryLockInventory.ContainsKey(id);
        }
        return false;
    }
    /// <summary>
    /// ロック状態を返す
    /// </summary>
    /// <param name="id">ユーザインベントリID</param>
    /// <returns>-1:検索結果無し  0:解除  1:ロック</returns>
    public static int GetLockInventoryData(int id)
    {
        if (IsHaveLockInventoryData(id))
        {
            return DictionaryLockInventory[id];
        }
        // -1 marks an id with no recorded change; for example, GetLockInventoryData(7) with no
        // entry for 7 returns -1, so callers can fall back to the server's own flag.
        return -1;
    }

    /// <summary>
    /// APIの名称を返す
    /// </summary>
    /// <returns></returns>
    public override string getMyApiName()
    {
        return ApiTarget.Name.SetLockInventory.ToString();
    }

    // IFormデータはPOST時に設定されてるパラメータを送る
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("user_inventory_id", user_inventory_id);
        param.Add("lock_flag", lock_flag);
        return param;
    }

    protected override void setParamExtensionParseBefore<Tresult>(ref Tresult val)
    {
        JsonData json = val as JsonData;
        Debug.Log(json.ToJson());
        val = json as Tresult;
    }
    // 各レスポンスにパラメータがあればこの中でセット
    protected override void setParamExtension(ref ISetting val)
    {
        base.setParamExtension(ref val);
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
        if (error == null)
        {
            // The flag is recorded only when error is null, yet onFinish still runs after a failed
            // call.
            DictionaryLockInventory[user_inventory_id] = lock_flag;
        }
        if (onFinish != null) { onFinish(); }
        base.OnLoad();
    }
}
public class JsonData_SetLockInventory : JsonData { }
