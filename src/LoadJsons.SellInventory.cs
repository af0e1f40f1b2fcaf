/*
 * Sells the inventory items listed in inventory_ids and passes the parsed SellInventoryResult to
 * onFinish. The base loader calls getNlibPostParameter to build the request, then
 * setParamExtensionParseBefore to log the raw JSON, then setParamExtension, which stores the
 * result in _result for OnLoad to pass on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LitJson;
using UnityEngine;

public class LoadJsons_SellInventory : ILoadJsonUserNlib<JsonData_SellInventoryResult,SellInventoryResult> {

	public Action<SellInventoryResult> onFinish;
	public Action onError;
    SellInventoryResult _result;
    public List<int> inventory_ids=new List<int>();

    public LoadJsons_SellInventory():base(){
	}



	public override string getMyApiName () {
		return ApiTarget.Name.SellInventory.ToString();
	}
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        // An empty list sends no inventory_ids key at all.
        if (0 < inventory_ids.Count)
        {
            // Ids are joined with "*", so [3, 7, 12] is sent as "3*7*12".
            result.Add("inventory_ids", string.Join("*", inventory_ids.Select(c => c.ToString()).ToArray()));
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
        // This is null if the parsed setting is not a SellInventoryResult.
        _result = val as SellInventoryResult;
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
		if(onFinish!=null){
            onFinish(_result);

			// The owner profile polling starts only when an onFinish callback is set.
			LoadStreamPolling.Create<LoadJsons_OwnerProfile>(LoadJsons_OwnerProfile.GetInstance() as LoadJsons_OwnerProfile,0);
		}
		base.OnLoad ();
	}	
}
