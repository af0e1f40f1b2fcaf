/*
 * Clears the "new" flag on the inventory items listed in user_inventory_ids and keeps a static
 * id-to-flag map. Other code can read that map through IsHaveInventoryNewFlag and
 * GetInventoryNewFlag. On a successful load, each sent id is set to false in the map before
 * onFinish runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class LoadJsons_UpdateInventoryNewFlag : ILoadJsonUserNlib<JsonData_UpdateInventoryNewFlag,JsonData> {

	public Action onFinish;
	public Action onError;
    public List<int> user_inventory_ids=new List<int>();

    /// <summary>
    /// This map is static, so every instance and caller shares it.
    /// </summary>
    public static Dictionary<int,bool> DictionaryInventoryNewFlag = new Dictionary<int, bool>();
    public static bool IsHaveInventoryNewFlag(int id)
    {
        if (DictionaryInventoryNewFlag != null)
        {
            return DictionaryInventoryNewFlag.ContainsKey(id);
        }
        return false;
    }
    /// <summary>
    /// This returns false both for ids that are not in the map and for ids whose flag has been
    /// cleared.
    /// </summary>
    public static bool GetInventoryNewFlag(int id)
    {
        if (IsHaveInventoryNewFlag(id))
        {
            return DictionaryInventoryNewFlag[id];
        }
        return false;
    }

    public LoadJsons_UpdateInventoryNewFlag():base(){
	}



	public override string getMyApiName () {
		return ApiTarget.Name.UpdateInventoryNewFlag.ToString();
	}
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        // An empty list sends no user_inventory_ids key.
        if (0 < user_inventory_ids.Count)
        {
            // Ids are joined with "*", so [4, 9] becomes "4*9".
            result.Add("user_inventory_ids", string.Join("*", user_inventory_ids.Select(c => c.ToString()).ToArray()));
        }
        return result;
    }
    protected override void setParamExtensionParseBefore<Tresult>(ref Tresult val)
    {
        JsonData ld = val as JsonData;
        Debug.Log(ld.ToJson());
        val = ld as Tresult;
    }
    protected override void setParamExtension(ref ISetting val)
    {
        base.setParamExtension(ref val);
    }

	public override void OnError (object message) {
		if (onError!=null)
		{
			onError();
		}
		base.OnError (message);
	}

	public override void OnLoad () {
        // The map is updated only when error is null, but the onFinish callback below runs in
        // either case.
        if (error == null)
        {
            user_inventory_ids.ForEach((obj) => 
            { 
                DictionaryInventoryNewFlag[obj] = false; 
            });
        }
		if(onFinish!=null){
            onFinish();
		}
		base.OnLoad ();
	}	
}
