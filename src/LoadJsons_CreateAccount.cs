/*
 * Sends the account-creation request and handles its reply. accessCheck and OnMissmatched deal
 * with a missing network, and getNlibPostParameter builds the body from NlibAccountPostParameter,
 * adding a skip flag in skip mode. OnLoad reads reply entry "0" and may ask the user, through a
 * dialog, whether to reuse the returned account. Declining adds a second LoadJsons_CreateAccount
 * component in skip mode. OnSelected stores the returned credentials and finishes through
 * LLState_CreateAccount.OnConnected and base.OnLoad.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class LoadJsons_CreateAccount : ILoadJsonUserNlib<JsonData_CreateAccount, LoginCheckparams>{

    /// <summary>
    /// nlibAccountPostParameter
    /// </summary>
    public NlibAccountPostParameter nlibAccountPostParameter = new NlibAccountPostParameter();

    /// <summary>
    /// need_fix
    /// </summary>
    [SerializeField]
    public bool need_fix;

    /// <summary>
    /// Skip mode: when true, the request carries skip=1, and OnLoad and OnSelected bypass the reuse
    /// dialog and the tutorial branch; it is set only on components added by this class.
    /// </summary>
    [SerializeField]
    private bool free_create_account = false;

    /// <summary>
    /// Starts as an empty delegate so it can be invoked without a null check; nothing in this file
    /// assigns it.
    /// </summary>
    private System.Action postAction = delegate {};

    public override void OnError(object message){
        // Queues the login error screen as the next state, then defers to the base error handling.
        BackGroundFrame.next_state = new LLState_LoginError ();
        base.OnError (message);
    }

    /// <summary>
    /// ネットワーク確認
    /// </summary>
    protected override bool accessCheck(){
        // Reachable unless isWiFiNotFound says otherwise, which it cannot do while a SIM serial is
        // present.
        return nlibAccountPostParameter.isWiFiNotFound () == false;
    }

    /// <summary>
    /// Wifi未接続時
    /// </summary>
    protected override void OnMissmatched(){
        Debug.Log (".OnMissmatched");
        if (nlibAccountPostParameter.isWiFiNotFound ()) {
            // The Wi-Fi error is added as an additive state, and the loader is then marked loaded
            // even though no request completed.
            BackGroundFrame.additive_state = new LLState_LoginError (LLState_LoginError.Viewtype.NETWORKERROR_NOTFOUNDWIFI);
        }

        setLoaded (true);
    }

    /// <summary>
    /// Gets my name of the API.
    /// </summary>
    /// <returns>The my API name.</returns>
    public override string getMyApiName(){
        if (LoaderSetting.instance.USE_GARRIREX_IXDARIO) {
            return ApiTarget.Name.CreateAccount2.ToString ();
        } else {
            return ApiTarget.Name.CreateAccount.ToString ();
        }
    }

    /// <summary>
    /// Gets the get post parameter.
    /// </summary>
    /// <returns>The get post parameter.</returns>
    protected override Dictionary<string,object> getNlibPostParameter(){
        LLState_Takeover Takeover_state = BackGroundFrame.getInstance().getAdditionStateInstance<LLState_Takeover>();
        // Either condition is enough: for example, a takeover state with free_create_account false
        // still adds skip=1.
        if(free_create_account || Takeover_state != null){
            Dictionary<string, object> loginParameter = nlibAccountPostParameter.LoginParameter ();
            Dictionary<string, object> postParameter = new Dictionary <string, object>();
            postParameter.Add("skip", (object)1);
            // The merge cannot collide, because neither the login keys nor the device keys include
            // "skip".
            return loginParameter.Concat (postParameter).ToDictionary (pair => pair.Key, pair => pair.Value);
        }
        return nlibAccountPostParameter.LoginParameter ();
    }

    /// <summary>
    /// Sets the parameter extension.
    /// </summary>
    /// <param name="val">Value.</param>
    protected override void setParamExtension(ref ISetting val){
        Debug.Log ("createaccount");
        // The 'as' cast leaves createTmp null if val is not a LoginCheckparams.
        Account.createTmp = ((val as LoginCheckparams));
        base.setParamExtension (ref val);
    }

    public override void OnLoad(){
        Debug.Log ("update createaccount");

        // Without entry "0", the loader finishes directly and saves no account.
        if (data_object_type.Count > 0 && data_object_type.ContainsKey ("0")) {
            LoginCheckparams param = (data_object_type ["0"] as LoginCheckparams);

            need_fix = param.result_info == "need_fix";

            LLState_Takeover Takeover_state = BackGroundFrame.getInstance().getAdditionStateInstance<LLState_Takeover>();
            // The dialog appears only when all five conditions hold; otherwise the reply is taken
            // as is.
            if (need_fix == false && LoaderSetting.instance.USE_GARRIREX_IXDARIO && LoaderSetting.instance.USE_ACCOUNT_MEMORY == false && Takeover_state == null && free_create_account == false) {
                // The first callback accepts the returned account. The second finishes this loader
                // without saving it and leaves a skip-mode loader behind.
                DialogController.setActive (getUseOldAccountMessage(), () => {
                    DialogController.setActive(false);
                    this.OnSelected(param);
                }, () => {
                    DialogController.setActive(false);
                    var loadJsons_CreateAccount = gameObject.AddComponent<LoadJsons_CreateAccount>();
                    loadJsons_CreateAccount.free_create_account = true;
                    base.OnLoad ();
                });
            }else{
                OnSelected(param);
            }
        }else{
            base.OnLoad ();
        }
    }

    /// <summary>
    /// Both message getters return the same comma-separated text split into the parts that
    /// DialogController.setActive receives.
    /// </summary>
    private string[] getUseOldAccountMessage(){
        return Messages.get (BackGroundFrame.getInstance ().transform).Split (',');
    }

    private string[] getCreateAccountMessage(){
        return Messages.get(BackGroundFrame.getInstance ().transform).Split(',');
    }

    private void OnSelected(LoginCheckparams param){
        // Credentials are copied and saved only in IXDARIO mode without need_fix; every other case
        // goes straight to OnConnected.
        if (need_fix == false && LoaderSetting.instance.USE_GARRIREX_IXDARIO) {
            LoginCheckparams params_ = Account.Param;
            params_.app_id = param.app_id;
            params_.gameuser_id = param.gameuser_id;
            params_.password = param.password;
            Account.SaveAccount (params_);
            // An unfinished tutorial starts a skip loader and returns without OnConnected, unless
            // this loader is already a skip loader. A finished tutorial is forced to its end.
            if(param.tutorial_state == false && free_create_account == false){
                var loadJsons_CreateAccount = gameObject.AddComponent<LoadJsons_CreateAccount>();
                loadJsons_CreateAccount.free_create_account = true;
                postAction();
                base.OnLoad ();
                return;
            }
            if(param.tutorial_state){
                Account.ForceEndTutorial();
            }
        }




        // OnConnected runs before postAction and base.OnLoad, so it sees this loader before it is
        // marked finished.
        LLState_CreateAccount.OnConnected(this);
        postAction ();
        base.OnLoad ();
    }
}
