/*
 * Defines the held card record and its loader, which requests the inventory list with no
 * parameters. A TrnMonster mixes server fields with client state: locked and isNew prefer the
 * values recorded for the same userInventoryId, and the master row is looked up lazily by id to
 * derive stats and the limit break ceiling. OnError swallows result code 209985 instead of passing
 * it to the base.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.Linq;

/// <summary>
/// コード
/// </summary>

public class JsonData_TrnMonster : JsonData { }

/// <summary>
/// 所持インベントリ一覧を取得するロード
/// </summary>
public class LoadJsons_TrnMonster : ILoadJsonUserNlib<JsonData_TrnMonster, TrnMonster>
{
    /// <summary>
    /// APIの名称を返す
    /// </summary>
    /// <returns></returns>
    public override string getMyApiName()
    {
        return ApiTarget.Name.GetInventoryList.ToString();
    }

    // IFormデータはPOST時に設定されてるパラメータを送る
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        return param;
    }

    #region ダウンロードエラー
    public override void OnError(object message)
    {
        // For this result code both branches return before base.OnError, so the error is dropped
        // silently; tutorial step 0 only adds a warning log.
        if (response_container.result_code == 209985)
        {
            if(Account.getTutorial.Step == 0)
            {
                Debug.LogWarning("LoadJsons_TrnMonster OnError don't InitGame");
                return;
            }
            return;
        }

        base.OnError(message);
    }
    #endregion
}

[Serializable]
public class TrnMonster : ISetting
{
    public TrnMonster()
    {
        _mst = null;

        // The parameterless form gives an empty MyDateTime, while the JSON form leaves updateDate
        // null when the entry is null.
        updateDate = new MyDateTime();
    }
    public TrnMonster(JsonData v)
    {
        _mst = null;

        // Each cast needs the JSON value to be of that type or LitJson throws; skill_id and
        // skill_level use snake case unlike the other keys, and skillLevelUp and the event fields
        // are not read here.
        userInventoryId = (int)v["userInventoryId"];
        inventoryId = (int)v["inventoryId"];
        level = (int)v["level"];
        exp = (int)v["exp"];
        limitbreakCount = (int)v["limitbreakCount"];
        locked = (bool)v["locked"];
        skillId = (string)v["skill_id"];
        skillLevel = (string)v["skill_level"];

        if (v["updateDate"] != null)
        {
            updateDate = new MyDateTime((JsonData)v["updateDate"]);
        }
    }

    public string _mst_id = null;
    public string mstId
    {
        set { _mst_id = value; }
        // Once mst resolves, its index takes precedence over the stored id; since mst is cached,
        // setting mstId afterwards does not change the id returned here.
        get { return mst != null ? mst.index : _mst_id; }
    }

    public int userInventoryId { get; set; }
    public int inventoryId { get; set; }
    public int level { get; set; }
    public int exp { get; set; }
    public string skillId { get; set; }
    public string skillLevel { get; set; }
    public int limitbreakCount { get; set; }
    public int skillLevelUp { get; set; }
    public bool isEvent { get; set; }
    public int eventAtk { get; set; }
    public int eventHp { get; set; }

    private bool _locked = false;
    public bool locked
    {
        set { _locked = value; }
        get
        {
            if(LoadJsons_SetLockInventory.IsHaveLockInventoryData(userInventoryId))
            {
                // Any recorded flag other than 0 counts as locked, so an entry of 1 gives true
                // even if the server list said false.
                return 0 != LoadJsons_SetLockInventory.GetLockInventoryData(userInventoryId);
            }
            return _locked;
        }
    }
    public MyDateTime  updateDate { get; set; }

    private bool _isNew = false;
    public bool isNew
    {
        set { _isNew = value; }
        get
        {
            if (LoadJsons_UpdateInventoryNewFlag.IsHaveInventoryNewFlag(userInventoryId))
            {
                return LoadJsons_UpdateInventoryNewFlag.GetInventoryNewFlag(userInventoryId);
            }
            return _isNew;
        }
    }

    private MstMonster _mst;
    public MstMonster mst
    {
        get
        {
            if (_mst == null)
            {
                // The lookup runs only while _mst is null: a null list returns without caching
                // anything, and no match leaves _mst null, so the next read searches again.
                List<MstMonster> list = MonsterManager.FindMaster(f => f.index == _mst_id, null);
                if (list == null) { return null; }
                _mst = list.Count() > 0 ? list.First() : null;
            }
            return _mst;
        }
    }

    /// <summary>
    /// Returns 0 when the master row is missing; otherwise it passes the level, the master minimum
    /// and maximum values, rarity, grow type and limit break count to UtilityGame.CalcAtk, and
    /// killpower and hitPoint do the same with their own values.
    /// </summary>
    public int attack
    {
        get
        {
            // mstId省略時はnullで返ってくるので注意.
            return (mst != null) ? UtilityGame.CalcAtk(level, mst.chara_mini_atk, mst.chara_max_atk1, mst.chara_max_atk2, mst.chara_rare, mst.chara_grow_type_id, limitbreakCount) : 0;
        }
    }

    public int killpower
    {
        get
        {
            // mstId省略時はnullで返ってくるので注意.
            return (mst != null) ? UtilityGame.CalcAp(level, mst.chara_mini_ap1, mst.chara_max_ap1, mst.chara_max_ap2, mst.chara_rare, mst.chara_grow_type_id, limitbreakCount) : 0;
        }
    }

    public int hitPoint
    {
        get
        {
            // mstId省略時はnullで返ってくるので注意.
            return (mst != null) ? UtilityGame.CalcHp(level, mst.chara_mini_hp, mst.chara_max_hp1, mst.chara_max_hp2, mst.chara_rare, mst.chara_grow_type_id, limitbreakCount) : 0;
        }
    }

    public int price
    {
        get
        {
            // mstId省略時はnullで返ってくるので注意.
            return UtilityGame.CalcSellPrice(level, mstId);
        }
    }

    public int chara_element
    {
        // Unlike the stats above, this reads mst without a null check, so the master row has to be
        // found.
        get { return mst.chara_element; }
    }

    public int maxLimitbreakCount
    {
        get
        {
            return (mst != null) ? mst.chara_limit_break : 0;
        }
    }
}


public class TrnMonsterGetter : ISettingGetter<JsonData_TrnMonster, TrnMonster>
{
}
