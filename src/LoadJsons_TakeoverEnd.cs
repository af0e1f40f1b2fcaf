using System.Collections.Generic;
using UnityEngine;
using System;
public class LoadJsons_TakeoverEnd : ILoadJsonUserNlib<JsonData_TakeoverEnd,TakeOverEnd>{

    /// <summary>
    /// Status values reported through OnDataStatus. Only success lets OnLoad go on.
    /// </summary>
    public enum DataStatus : int{
        success = 0,
        takeover_same_gameuser_id = 310003,
        takeover_expiration_date = 310004,
        unknown_error = 999999,
    }

    private bool isError;
    /// <summary>
    /// The uid.
    /// </summary>
    public string uid;
    /// <summary>
    /// The code.
    /// </summary>
    public string code;

    /// <summary>
    /// nlibAccountPostParameter
    /// </summary>
    public NlibAccountPostParameter nlibAccountPostParameter = new NlibAccountPostParameter();

    /// <summary>
    /// Static, so every instance shares it. A failed try sets it back to success once its error is
    /// handled, so the next try is decided by its own reply.
    /// </summary>
    public static int data_status;

    public Action OnErrorDelegete = delegate {};
    public Action OnSucceedDelegete = delegate {};

    public override void OnDataStatus(int status){
        data_status = status;
    }

    /// <summary>
    /// Gets the name of my API.
    /// </summary>
    /// <returns>The my API name.</returns>
    public override string getMyApiName(){
        if (LoaderSetting.instance.USE_GARRIREX_IXDARIO) {
            return ApiTarget.Name.EndTakeover2.ToString ();
        } else {
            return ApiTarget.Name.EndTakeover.ToString ();
        }
    }

    /// <summary>
    /// ネットワーク確認
    /// </summary>
    protected override bool accessCheck(){
        return nlibAccountPostParameter.isWiFiNotFound () == false;
    }

    /// <summary>
    /// Wifi未接続時
    /// </summary>
    protected override void OnMissmatched(){
        Debug.Log (".OnMissmatched");
        if (nlibAccountPostParameter.isWiFiNotFound ()) {
            BackGroundFrame.additive_state = new LLState_LoginError (LLState_LoginError.Viewtype.NETWORKERROR_NOTFOUNDWIFI);
        }

        setLoaded (true);
    }

    protected override Dictionary<string, object> getNlibPostParameter(){
        NlibAccountPostParameter npap = nlibAccountPostParameter;
        Dictionary<string,object> args = new Dictionary<string, object> ();
		// Surrounding whitespace is removed from uid and code. A null value throws here.
		args.Add("uid", (object)uid.Trim());
		args.Add("code", (object)code.Trim());

		return npap.JoinParameter(args);
	}

    public override void OnLoad(){
        // Any failure calls OnErrorDelegete and returns without base.OnLoad.
        if(data_status != (int)DataStatus.success || response_container.result_code != 0){
            isError = true;
            OnErrorDelegete();
            data_status = (int)DataStatus.success;
            return;
        }

        // An earlier OnError leaves isError set. In that case success is not reported, but
        // base.OnLoad still runs.
        if(isError == false){
            OnSucceedDelegete();
        }
        base.OnLoad ();
    }

    /// <summary>
    /// Base error handling is not called. OnErrorDelegete alone handles the failure.
    /// </summary>
    public override void OnError (object message){
        isError = true;
        OnErrorDelegete();
    }

}
