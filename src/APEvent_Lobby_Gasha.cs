/*
 * Runs the gacha lobby screen, building confirmation dialogs from comma-separated message strings
 * and starting a draw when the player confirms. Lottery replaces the named production-info object,
 * then attaches a fresh LoadJsons_GachaMain loader whose callbacks report a result, an error or a
 * warning. The top menu's back button is disabled while a request is pending, and every failure
 * path turns it back on. On success the result is stored, the dialog closes, a mask transition
 * starts, and Event_GachaResult hands the stored result to the result state.
 */
using UnityEngine;
using System.Collections.Generic;

class APEvent_Lobby_Gasha : APEvent_Lobby_ChildBase
{
    /// <summary>
    /// The same name is used to find and to create the production object, so each draw can locate
    /// and remove the previous one.
    /// </summary>
    public static readonly string ProductionName = "_productioninfo";
    /// <summary>
    /// Static, so it is shared by every instance and by the static Event_Select_Update; only
    /// Attach_GachaTop assigns it.
    /// </summary>
    private static GameObject gobj_gachaTop;
    /// <summary>
    /// Set to true by warnings and errors, and reset at the start of each Lottery.
    /// </summary>
    private bool isApiError = false;
    private GachaMainResult GachaResultValue = null;
    private GachaProductionInfo info = null;
    public static int m_page = 0;

    void Attach_GachaTop(VALVORIASendMessageTelegram args)
    {
        gobj_gachaTop = args.gameObject;
    }

    void Event_Select_StoneShop()
    {
        // param[0] and param[1] become the dialog text and param[2] and param[3] the yes and no
        // labels, so the message needs at least four comma-separated fields; a comma inside a
        // field shifts every later one.
        string[] param = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_StoneShop").Split(',');
        Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>();
        customize.Add(DialogController.selector.yes, new DialogController.Customize { text = param[2], action = () => { changeState(typeof(LLState_Lobby_Shop)); DialogController.setActive(false); } });
        customize.Add(DialogController.selector.no, new DialogController.Customize { text = param[3], action = () => { DialogController.setActive(false); } });
        DialogController.setActive(new string[] { param[0], param[1] }, customize);
    }
    void Event_Select_Friend_Point()
    {
        // A single-button dialog needs only three fields.
        string[] param = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Friend_Point").Split(',');
        Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>();
        customize.Add(DialogController.selector.submit, new DialogController.Customize { text = param[2], action = () => { DialogController.setActive(false); } });
        DialogController.setActive(new string[] { param[0], param[1] }, customize);
    }
    void Event_Select_MoreFriend_Point()
    {
        string[] param = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_MoreFriend_Point").Split(',');
        Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>();
        customize.Add(DialogController.selector.submit, new DialogController.Customize { text = param[2], action = () => { DialogController.setActive(false); } });
        DialogController.setActive(new string[] { param[0], param[1] }, customize);
    }
    void Event_Select_Inventory_Limit()
    {
        string[] param = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Inventory_Limit").Split(',');
        Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>();
        customize.Add(DialogController.selector.submit, new DialogController.Customize { text = param[2], action = () => { DialogController.setActive(false); } });
        DialogController.setActive(new string[] { param[0], param[1] }, customize);
    }

    void Event_Select_Lottery(Gachasetting gachasetting)
    {
        // A zero id opens no dialog.
        if (gachasetting.gachaId == 0)
        {
            return;
        }

        UserProfile up = ParameterUserProfile.OwnerProfile;
        string[] param = null;
        // Only ids 1 to 4 pick a message; any other id leaves param null, so no dialog appears.
        switch (gachasetting.gachaId)
        {
            case 3:
                param = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Lottery_Point_Once", gachasetting.cost, gachasetting.cost, up.friendPoint).Split(',');
                break;
            case 4:
                int playnumber = 0;
                int oneprice = 0;
                // Example: Price 1000 and dischargeNumber 10 give oneprice 100, and with 350
                // friend points playnumber is min(3, 10) = 3, so the message shows 300. A zero
                // dischargeNumber, or a Price below dischargeNumber, leaves both values zero and
                // avoids dividing by zero.
                if (gachasetting.dischargeNumber > 0)
                {
                    // The cast applies before the division, and integer division truncates, so a
                    // Price of 1005 also gives 100.
                    oneprice = (int)gachasetting.Price / gachasetting.dischargeNumber;
                    if (oneprice > 0)
                    {
                        playnumber = System.Math.Min(up.friendPoint / oneprice, gachasetting.dischargeNumber);
                    }
                }

                param = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Lottery_Point_More", gachasetting.cost, playnumber * oneprice, up.friendPoint, playnumber).Split(',');
                break;
            case 1:
                param = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Lottery_Stone_Once", gachasetting.cost, gachasetting.cost, up.totalPaidPoint).Split(',');
                break;
            case 2:
               param = Messages.get(transform, "APEvent_Lobby_Gasha.Event_Select_Lottery_Stone_More", gachasetting.cost, gachasetting.cost, up.totalPaidPoint).Split(',');
               break;
        }

        if (param != null)
        {
            Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>();
            // The dialog is closed before Lottery starts the request.
            customize.Add(DialogController.selector.yes, new DialogController.Customize { text = param[2], action = () => { DialogController.setActive(false); Lottery(gachasetting); } });
            customize.Add(DialogController.selector.no, new DialogController.Customize { text = param[3], action = () => { DialogController.setActive(false); } });
            DialogController.setActive(new string[] { param[0], param[1] }, customize);
        }
    }

    void Lottery(Gachasetting gachasetting)
    {
        // Kept disabled for the whole request; Event_Warning, Event_ApiError and both early
        // returns in GachaResult turn it back on.
        gobj_gachaTop.GetComponent<GachaTopMenu>().PushBackButtonDisabled = true;

        // Destroy is deferred to the end of the frame, so the old and new objects briefly share
        // the name.
        GameObject Production = GameObject.Find(ProductionName);
        if (Production != null)
        {
            Component.Destroy(Production);
        }
        Production = new GameObject();
        Production.name = ProductionName;
        Production.AddComponent<GachaProductionInfo>();
        info = Production.GetComponent<GachaProductionInfo>();

        info.m_GachaID = gachasetting.GachaId;
        info.m_PriceType = gachasetting.PriceType;
        info.m_GroupID = gachasetting.groupId;

        //	前回のLoadJsons_GachaMainがあった場合は消しておく.
        LoadJsons_GachaMain PreviosGachaMain = base.gameObject.GetComponent<LoadJsons_GachaMain>();
        if (PreviosGachaMain != null) Component.Destroy(PreviosGachaMain);

        //API Error で帰ってきた場合の為に消しておく.
        isApiError = false;

        // The chosen draw's id and discharge count go to the loader, and its three callbacks send
        // the outcome back to this class.
        LoadJsons_GachaMain loader = base.gameObject.AddComponent<LoadJsons_GachaMain>();
        loader.gacha_id = gachasetting.gachaId;
        loader.discharge_number = gachasetting.dischargeNumber;
        loader.onFinish = GachaResult;
        loader.onError = Event_ApiError;
        loader.onWarning = Event_Warning;
    }
	
    /// <summary>
    /// Re-enables the back button, shows the loader's warning for the status, and marks the request
    /// as failed.
    /// </summary>
    void Event_Warning(LoadJsons_GachaMain.DataStatus status)
    {
        gobj_gachaTop.GetComponent<GachaTopMenu>().PushBackButtonDisabled = false; 
        LoadJsons_GachaMain.WarningMessage(status);
        isApiError = true;
    }
    /// <summary>
    /// Success is judged by the shared response container, not by val: data_status and result_code
    /// must both be zero. If either is nonzero, or no gachaResult is present, the back button is
    /// re-enabled and nothing is shown.
    /// </summary>
    void GachaResult(GachaMainResult val)
    {
        //	サーバーからのコードチェック
        int status = ILoadJsonUserDefault<JsonData_GachaMain>.GetInstance().response_container.data_status;
        int result_code = ILoadJsonUserDefault<JsonData_GachaMain>.GetInstance().response_container.result_code;

        if (status != 0 || result_code != 0)
        {
            gobj_gachaTop.GetComponent<GachaTopMenu>().PushBackButtonDisabled = false;
            return;
        }

        GachaResultValue = val;
        if (GachaResultValue.gachaResult == null)
        {
            gobj_gachaTop.GetComponent<GachaTopMenu>().PushBackButtonDisabled = false;
            return;
        }

        // The transition starts only once the dialog has closed. The completion handler is bound
        // by its method name, so renaming Event_GachaResult breaks this link.
        DialogController.setActive(false, () =>
        {
            OneTimeMaskManager.InMask(typeof(LLState_Lobby_GachaResult), 0.0f, new EventDelegate(this, "Event_GachaResult"));
        });


    }
    void Event_GachaResult()
    {
        // The result state is built here with the stored result and published before the state
        // change that uses it.
        BackGroundFrame.additive_state = new LLState_Lobby_GachaResult(GachaResultValue, false);
        changeState(typeof(LLState_Lobby_GachaResult));

    }
    void Event_ApiError()
    {
        isApiError = true;
        gobj_gachaTop.GetComponent<GachaTopMenu>().PushBackButtonDisabled = false;
        // Unlike the other dialogs, the message is looked up by transform alone, and only three
        // fields are used.
        string[] param = Messages.get(transform).Split(',');
        Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>();
        customize.Add(DialogController.selector.yes, new DialogController.Customize { text = param[2], action = () => { DialogController.setActive(false); } });
        DialogController.setActive(new string[] { param[0], param[1] }, customize);
    }

    /// <summary>
    /// Static, so callers can refresh the gacha settings without an instance. Unity's object test
    /// skips the call if the top menu was never attached or has been destroyed.
    /// </summary>
    public static void Event_Select_Update()
    {
        //==ガシャ情報更新==
        if (gobj_gachaTop)
        {
            gobj_gachaTop.gameObject.SendMessage("GachaSettingUpdate");
        }
    }

    public void Event_Select_Back()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        changeState(typeof(LLState_Lobby_Home));
        // The home layout is found by its full hierarchy path, so it must already exist at that
        // path after the state change.
        GameObject obj = GameObject.Find("Lobby_Home/LobbyHomeLayerNonCamera/Panel/UI_layout_home");
        APEvent_Lobby_Home home = obj.gameObject.GetComponent<APEvent_Lobby_Home>();
        home.callInformationWindow2("APEvent_Lobby.Event_Select_Home");
        
    }
    void Event_Select_Close()
    {
        GameObject obj = GameObject.Find("gacha_top");
        
    }


    void Update()
    {
        
    }
    /// <summary>
    /// Stores the page number in the static m_page, which every instance shares.
    /// </summary>
    public static void SetPageNo(int _page)
    {
        m_page = _page;
    }
}
