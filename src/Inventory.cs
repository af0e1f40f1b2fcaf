/*
 * Two request classes that send inventory combine and evolve calls to the server and hand the
 * parsed result to caller callbacks. Each class builds its POST parameters from public fields that
 * the caller sets first. It logs the raw JSON and keeps the typed result in _result. OnLoad passes
 * that stored result to onFinish and then queues reloads of related user data. OnError calls
 * onError before the base handling.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LoadJsons_CombineInventory : ILoadJsonUserNlib<JsonData_CombineInventoryResult, CombineInventoryResult>
{
    public enum ResultCode
    {
        INVENTORY_COMBINE_BASE_LEVEL_MAX = 201019,
    }

    public System.Action<CombineInventoryResult> onFinish;
    public System.Action onError;

    public int base_id;
    public List<int> material_ids = new List<int>();
    public int type;

    public LoadJsons_CombineInventory () : base() {}

    public override string getMyApiName()
    { return ApiTarget.Name.CombineInventory.ToString(); }

    protected override Dictionary<string, object> getNlibPostParameter()
    {
        var param = new Dictionary<string, object>();
        param.Add("base_id", base_id);
        // material_ids is sent only when it is non-empty, so an empty list sends just base_id and
        // type.
        if(0<material_ids.Count)
        {
            // The ids are joined with "*", so [5, 9, 12] is sent as "5*9*12".
            param.Add("material_ids", string.Join("*", material_ids.Select(c=>c.ToString()).ToArray()));
        }
        param.Add("type", type);
        return param;
    }

    protected override void setParamExtensionParseBefore<Tresult>(ref Tresult val)
    {
        // The parsed JSON is only logged here; val is put back unchanged.
        var json = val as LitJson.JsonData;
        Debug.Log(json.ToJson());

        val = json as Tresult;
    }

    CombineInventoryResult _result;

    protected override void setParamExtension (ref ISetting val)
    {
        _result = val as CombineInventoryResult;
        _result.base_id = base_id;

        // Single needs exactly one owned entry whose trn has this userInventoryId. Entries with a
        // null trn are skipped. Zero or several matches throw.
        var join = MonsterManager.JoinOfHaving(null, null, true).Single(c=>c.trn==null ? false : c.trn.userInventoryId == base_id);

        // Copies the base item's level, exp, limit break count and skill as held locally into the
        // result's old_ and skill fields.
        _result.old_level = join.trn.level;
        _result.old_exp = join.trn.exp;
        _result.old_limitbreakCount = join.trn.limitbreakCount;
        _result.skillid = join.trn.skillId;
        _result.skilllevel = join.trn.skillLevel;

        // The result fields are filled before the base call, so the base sees the completed
        // object.
        base.setParamExtension(ref val);
    }

    public override void OnError(object message)
    {
        if(this.onError != null) this.onError();

        base.OnError(message);
    }

    public override void OnLoad()
    {
        if(this.onFinish != null)
        {
            // onFinish receives the _result captured in setParamExtension, which stays null if
            // that hook has not run. The owner profile reload is queued only when onFinish is set.
            this.onFinish(this._result);
            LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);
        }

        base.OnLoad();
    }
}

public class LoadJsons_EvolveInventory : ILoadJsonUserNlib<JsonData_EvolveInventoryResult, EvolveInventoryResult>
{
    public System.Action<EvolveInventoryResult> onFinish;
    public System.Action onError;

    public int base_id;
    public List<int> material_ids = new List<int>();

    public LoadJsons_EvolveInventory () : base() {}

    public override string getMyApiName()
    { return ApiTarget.Name.EvolveInventory.ToString(); }

    protected override Dictionary<string, object> getNlibPostParameter()
    {
        var param = new Dictionary<string, object>();
        param.Add("base_id", base_id);
        if(0<material_ids.Count)
        {
            param.Add("material_ids", string.Join("*", material_ids.Select(c=>c.ToString()).ToArray()));
        }
        return param;
    }

    protected override void setParamExtensionParseBefore<Tresult>(ref Tresult val)
    {
        var json = val as LitJson.JsonData;
        Debug.Log(json.ToJson());

        val = json as Tresult;
    }

    EvolveInventoryResult _result;

    protected override void setParamExtension (ref ISetting val)
    {
        _result = val as EvolveInventoryResult;
        Debug.Log("setParamExtension ?");
        // Logs the evolved item's id as returned by the server.
        Debug.Log("result.evolvedUserInventoryId={0}", new object[]{ _result.evolvedUserInventoryId });

        base.setParamExtension(ref val);
    }

    public override void OnError(object message)
    {
        if(this.onError != null) this.onError();

        base.OnError(message);
    }

    public override void OnLoad()
    {
        if(this.onFinish != null)
        {
            this.onFinish(this._result);
            // After an evolve, both the owner profile and all deck data are queued for reload.
            LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);
            LoadStreamPolling.Create<LoadJsons_GetDeckDataAll>(ILoadJsonUserDefault<JsonData_GetDeckDataAll>.GetInstance() as LoadJsons_GetDeckDataAll);
        }

        base.OnLoad();
    }
}
