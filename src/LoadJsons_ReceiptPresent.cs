/*
 * Sends a present receipt request, either for one present or for a batch. The raw server status
 * code goes to onDataStatus. On success, the request object itself goes to onFinish and the owner
 * profile and limit-break material data are reloaded. DataStatus lists the status codes that
 * callers can compare against.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class LoadJsons_ReceiptPresent : ILoadJsonUserNlib<JsonData_ReceiptPresent, LitJson.JsonData>
{
    public enum DataStatus
    {
        undefined = 0,
        no_present = 140001,
        //受取成功
        received_present = 140002,
        //カード所持数オーバー
        overflow_cardbox = 140004,
        //プレゼントを受取できませんでした
        failed_userdata_read = 149005,
        //プレゼントを受取できませんでした
        failed_userdata_updata = 149006,
        overflow_money = 140007,
        //友情ポイントへ変換
        overflow_friendpoint = 140009,
        //交換ポイントへ変換
        overflow_trade = 140008,
        //有償ストーンへ変換
        overflow_chargepoint = 140010,
    }

    public int present_id;

    /// <summary>To give a event onError</summary>
    public System.Action onError;

    public List<int> present_ids = new List<int>();

    public System.Action<LoadJsons_ReceiptPresent> onFinish;

    public System.Action<int> onDataStatus;

    public LoadJsons_ReceiptPresent () : base() {}

    public override string getMyApiName()
    {
        return ApiTarget.Name.GetPresent.ToString();
    }

    protected override Dictionary<string, object> getNlibPostParameter()
    {
        var param = new Dictionary<string, object>();
        // The list takes priority. present_id, sent as a string, is used only when present_ids is
        // empty. For example, [3, 7] is sent as "3*7".
        if(0<present_ids.Count)
        {
            Debug.Log(string.Join("*", present_ids.Select(c=>c.ToString()).ToArray()));
            param.Add("present_ids", string.Join("*", present_ids.Select(c=>c.ToString()).ToArray()));
        }else{
            param.Add("present_id", present_id.ToString());
        }

        return param;
    }

    public override void OnDataStatus(int status)
    {
        // The raw int is passed on, so callers compare it with DataStatus values such as 140002
        // for received_present.
        if(this.onDataStatus != null) this.onDataStatus(status);
        base.OnDataStatus(status);
    }

    public override void OnLoad()
    {
        if(this.onFinish != null)
        {
            // Passes this instance so the callback can read the request fields.
            this.onFinish(this);

            LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);
            LoadStreamPolling.Create<LoadJsons_GetLimitbreakMaterialUserData>(ILoadJsonUserDefault<JsonData_GetLimitbreakMaterialUserData>.GetInstance() as LoadJsons_GetLimitbreakMaterialUserData);
        }

        base.OnLoad();
    }

    public override void OnError(object message)
    {
        if(this.onError != null) this.onError();
        base.OnError(message);
    }
}
