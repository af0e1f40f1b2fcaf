/*
 * Drives one entry of a dungeon quest list: it fills that entry's UI from its QuestListSub data,
 * handles taps on it, and shows a rank panel with that quest's high score and per-rank rewards.
 * Each UI object registers itself through SetTarget_QuestListSub with a "type[,active]" parameter,
 * which records it in the static listObject map and fills it from currentdata. Later handlers such
 * as setMenuRank, CloseMenuRank and the purchase callback find those objects through
 * getListObject. Entering a quest checks stamina first, and may lead to a recovery request or a
 * purchase dialog before it sends the coop-load message. The static IsSelected flag blocks
 * repeated taps across all instances until an OnEnable clears it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using LitJson;
/// <summary>
/// ダンジョン small screen
/// </summary>
class APEvent_Lobby_DungeonSubMenu : IAPEvent_Lobby_Dungeon
{
    /// <summary>
    /// Clones built by the last setRankRewardItems call; the next call destroys them. The list is
    /// static, so all instances share one set of rows.
    /// </summary>
    static List<GameObject> rankObj;
    /// <summary>
    /// Each name is the first token of a SetTarget_QuestListSub parameter. icon01 to icon05 must
    /// stay contiguous and in order, because setRewardIcon subtracts icon01 to get a reward slot.
    /// </summary>
    public enum objectType
    {
        quest_menu_sub_label,
        MenuSub,
        MenuSub_Window,
        MenuSub_Item,
        MenuSub_View,
        MenuSub_Bar,
        MenuRank,
        MenuRank_Close,
        MenuRank_Point,
        achievement_bronze,
        achievement_gold,
        achievement_silver,
        btn_remunerate,
        level,
        LP,
        quest_name,
        remain,
        state_new,
        state_clear,
        icon_type,
        icon01,
        icon02,
        icon03,
        icon04,
        icon05,
        icon01_get,
        icon02_get,
        icon03_get,
        icon04_get,
        icon05_get,
        rank_base,
        icon_rank,
    }
    /// <summary>
    /// Static map from UI role to the object last registered for it. Every instance shares it, and
    /// a later registration of the same role replaces the earlier object.
    /// </summary>
    static Dictionary<objectType, GameObject> listObject=new Dictionary<objectType, GameObject>();
    //連打防止用
    static bool IsSelected = false;

    /// <summary>
    /// Gets its GameObject and a comma-separated parameter from the message, such as
    /// "icon02,false". It records the object under that role and sets its active state when a
    /// second token is given. It then fills or wires the object by role, using this instance's
    /// QuestListSub. Roles that read other entries through getListObject rely on those entries
    /// having been registered before them.
    /// </summary>
    void SetTarget_QuestListSub(VALVORIASendMessageTelegram args)
    {
        QuestListSub data = currentdata as QuestListSub;
        GameObject caller = args.gameObject;

        // list[0] must parse as an objectType; bool.Parse throws on a second token that is not
        // "True" or "False" in any case.
        string[] list=args.Parameter.Split(",".ToCharArray());
        listObject[MyRefretion.parseEnum<objectType>(list[0])] = args.gameObject;
        if (2 <= list.Length)
        {
            args.gameObject.SetActive(bool.Parse(list[1]));
        }
        // Turns a null value into an empty string, so a missing field shows as blank text.
        Func<object, string> ConvString = (_inparam) =>
        {
            if (_inparam == null) _inparam = string.Empty;
            return _inparam.ToString();
        };
        switch (MyRefretion.parseEnum<objectType>(list[0]))
        {
            //何もしない
            case objectType.MenuSub:
            case objectType.MenuSub_Window:
            case objectType.MenuSub_Item:
            case objectType.MenuSub_View:
            case objectType.MenuSub_Bar:
            case objectType.MenuRank:
            case objectType.MenuRank_Point:
            case objectType.achievement_bronze:
            case objectType.achievement_gold:
            case objectType.achievement_silver:
                break;

            case objectType.MenuRank_Close:
                {
                    // The close handler is attached only when the object has a BoxCollider to
                    // receive the click.
                    BoxCollider btn = args.gameObject.GetComponent<BoxCollider>();
                    if (btn != null)
                    {
                        LPDNGUI.AddEventTrigger(btn.gameObject, this, "CloseMenuRank", "onClick");
                    }
                }
                break;
            //スタミナ
            case objectType.LP:
                // Stamina shown is the quest cost; Event_Select_EntryOf_MenuSub_Item computes the
                // same value, so the label matches the check made on entry.
                int player_stamina = data.stamina;
                if (APEvent_Lobby_Dungeon.current_quest.getBootType == QuestList.boostTypeEnum.ap)
                {
                    Debug.Log("************ boostTypeEnum.ap {0}", player_stamina);
                    // Under the ap boost the cost is halved and rounded up, e.g. 5 becomes
                    // Ceil(2.5) = 3, and 4 becomes 2.
                    player_stamina = (int)Mathf.Ceil(player_stamina / 2f);
                    Debug.Log("************                  {0}", player_stamina);
                }
                args.gameObject.GetComponentInChildren<UILabel>().text = ConvString(player_stamina).ToString();
                break;
            //レベル
            case objectType.level:
                args.gameObject.GetComponentInChildren<UILabel>().text = ConvString(data.level).ToString();
                break;
            //クエスト名
            case objectType.quest_name:
                args.gameObject.GetComponentInChildren<UILabel>().text = ConvString(data.name).ToString();
                break;
            //残り
            case objectType.remain:
                args.gameObject.GetComponentInChildren<UILabel>().text = ConvString(data.remain).ToString();
                break;
            //new表記
            //0:new表記なし
            //1:new表記あり
            case objectType.state_new:
                break;
            //クリア済
            //0:クリアしていない
            //1:クリア済
            case objectType.state_clear:
                {
                    // Nothing changes for disabled quests. For an enabled quest, clear takes
                    // priority over the new mark, and the new mark shows only when the quest was
                    // never played. Otherwise both markers keep their current state.
                    if (data.isEnabled)
                    {
                        if (data.clear != 0)
                        {
                            // state_new is looked up from the shared map, so it must have
                            // registered before state_clear.
                            getListObject(objectType.state_new).SetActive(false);
                            getListObject(objectType.state_clear).SetActive(true);
                        }
                        else if (data.playCount == 0)
                        {
                            getListObject(objectType.state_new).SetActive(true);
                            getListObject(objectType.state_clear).SetActive(false);
                        }
                    }
                }
                break;
            case objectType.quest_menu_sub_label:
                {
                    args.gameObject.GetComponentInChildren<UILabel>().text = string.Empty;
                }
                break;
            //属性
            //ハート1
            //体3
            //技2
            case objectType.icon_type:
                {
                    UISprite icon = args.gameObject.GetComponent<UISprite>();
                    // Element 1, 2 and 3 select the heart, trick and body sprites; other values
                    // keep the sprite already set.
                    switch (data.element)
                    {
                        default:
                            break;
                        case 3:
                            icon.spriteName = string.Format("type_body", "");
                            break;
                        case 2:
                            icon.spriteName = string.Format("type_trick", "");
                            break;
                        case 1:
                            icon.spriteName = string.Format("type_heart", "");
                            break;
                    }
                }
                break;
            //報酬アイテム
            case objectType.icon01:
            case objectType.icon02:
            case objectType.icon03:
            case objectType.icon04:
            case objectType.icon05:
                // The role itself is passed, and setRewardIcon turns it into a reward slot from 0
                // to 4.
                setRewardIcon(MyRefretion.parseEnum<objectType>(list[0]));
                break;
            //報酬アイテム取得済
            case objectType.icon01_get:
                {
                    // Each iconN_get mark shows once clearCount exceeds N-1: with clearCount 3,
                    // icon01_get to icon03_get appear. These cases only switch objects on, never
                    // off.
                    if (0 < data.clearCount)
                    {
                        args.gameObject.SetActive(true);
                    }
                }
                break;
            case objectType.icon02_get:
                {
                    if (1 < data.clearCount)
                    {
                        args.gameObject.SetActive(true);
                    }
                }
                break;
            case objectType.icon03_get:
                {
                    if (2 < data.clearCount)
                    {
                        args.gameObject.SetActive(true);
                    }
                }
                break;
            case objectType.icon04_get:
                {
                    if (3 < data.clearCount)
                    {
                        args.gameObject.SetActive(true);
                    }
                }
                break;
            case objectType.icon05_get:
                {
                    if (4 < data.clearCount)
                    {
                        args.gameObject.SetActive(true);
                    }
                }
                break;

            case objectType.rank_base:
                {
                    // The rank button needs its own component of this type carrying the same quest
                    // data, because the click runs DispMenuRank on that component, not on this
                    // one.
                    MonoBehaviour context =
                        args.gameObject.GetComponent(typeof(APEvent_Lobby_DungeonSubMenu)) as MonoBehaviour ??
                        args.gameObject.AddComponent(typeof(APEvent_Lobby_DungeonSubMenu)) as MonoBehaviour;
                    (context as IAPEvent_Lobby_Dungeon).currentdata = this.currentdata;
                    // The trigger is reused if present. Each registration adds one more
                    // DispMenuRank delegate to its onClick list.
                    UIEventTrigger eventtrigger = args.gameObject.GetComponent<UIEventTrigger>();
                    if (eventtrigger == null) { eventtrigger = args.gameObject.AddComponent<UIEventTrigger>(); }
                    eventtrigger.onClick.Add(new EventDelegate(context, "DispMenuRank"));
                }
                break;
            case objectType.icon_rank:
                // A disabled quest leaves the icon untouched. An enabled one always activates the
                // object, and the sprite is disabled when the quest is uncleared or its rank is
                // outside 1 to 5.
                if (data.isEnabled)
                {
                    UISprite icon = args.gameObject.GetComponent<UISprite>();
                    if (data.clear != 0)
                    {
                        icon.enabled = true;
                        // The common atlas is loaded from the asset bundle only when the sprite
                        // has none yet.
                        if (icon.atlas == null)
                        {
                            icon.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("UI_LobbyMap", "UI_Atlas_cmn");
                        }
                        // Rank 5 down to 1 maps to S, A, B, C and D; any other value hides the
                        // sprite.
                        switch (data.rank)
                        {
                            default:
                                icon.enabled = false;
                                break;
                            case 5:
                                icon.spriteName = "rank_S";
                                break;
                            case 4:
                                icon.spriteName = "rank_A";
                                break;
                            case 3:
                                icon.spriteName = "rank_B";
                                break;
                            case 2:
                                icon.spriteName = "rank_C";
                                break;
                            case 1:
                                icon.spriteName = "rank_D";
                                break;
                        }
                    }
                    else
                    {
                        icon.enabled = false;
                    }
                    getListObject(objectType.icon_rank).SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Returns null for a role no object has registered yet, so callers that dereference the result
    /// depend on registration order.
    /// </summary>
    public static GameObject getListObject(objectType type)
    {
        if (listObject.ContainsKey(type))
        {
            return listObject[type];
        }
        return null;
    }
    public static GameObject getListObject(string typename)
    {
        // Enum.Parse throws for a name that is not an objectType member; it is case-sensitive.
        objectType type = (objectType)Enum.Parse(typeof(objectType), typename);
        return getListObject(type);
    }
    void Event_Select_Remunerate()
    {
        // Passes the parent's component of this type, not this one, as the message argument.
        transform.parent.SendMessage(APEvent_Lobby_Dungeon.methodname_Load_Remunerate, transform.parent.GetComponent<APEvent_Lobby_DungeonSubMenu>());
    }

    /// <summary>
    /// dungeon_option が有効になったときに、連打防止を解除する
    /// </summary>
    void OnEnable()
    {
        // IsSelected is static, so reactivating any instance releases the tap lock for all of
        // them.
        IsSelected = false;
    }

    /// <summary>
    /// Computes the stamina cost, then takes one of three branches. A cost above the player's
    /// maximum only shows a notice. A cost above current stamina offers recovery. Otherwise the
    /// quest is entered once.
    /// </summary>
    void Event_Select_EntryOf_MenuSub_Item()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        QuestListSub data = currentdata as QuestListSub;

        // Same cost rule as the LP label: halved and rounded up under the ap boost.
        int player_stamina = data.stamina;

        if (APEvent_Lobby_Dungeon.current_quest.getBootType == QuestList.boostTypeEnum.ap)
        {
            Debug.Log("************ boostTypeEnum.ap {0}", player_stamina);
            player_stamina = (int)Mathf.Ceil(player_stamina / 2f);
            Debug.Log("************                  {0}", player_stamina);
        }
        // This check comes first, since recovery cannot help when the cost exceeds the maximum
        // stamina; e.g. cost 60 with a maximum of 50.
        if (ParameterUserProfile.OwnerProfile.maxStamina < player_stamina)
        {
            CreateSubmitDialog("APEvent_Lobby_DungeonSubMenu.Max_Stamina_Not_Enough");
        }
        else if (ParameterUserProfile.OwnerProfile.stamina < player_stamina)
        {
            //スタミナが足りません回復しますか？
            string[] Message = Messages.get(transform, "APEvent_Lobby_DungeonSubMenu.Event_Select_RecoveryEnergy").Split(",".ToCharArray());
            // The message text is split on commas: the first two parts go to the dialog, and the
            // third and fourth label the yes and no buttons. The text must therefore hold at least
            // four parts.
            DialogController.setActive(new string[] { Message[0], Message[1], }
                , new Dictionary<DialogController.selector, DialogController.Customize>()
                    {
                        {
                            DialogController.selector.yes,new DialogController.Customize() {
                                text=Message[2],
                                action=()=>{
                                        DialogController.setActive(false, ()=>{
                                            // The choice runs in the close callback, after the
                                            // dialog has gone. A player with no paid points gets
                                            // the purchase dialog; otherwise a recovery request is
                                            // added, and RecoveryEnergyDelegate receives its
                                            // result.
                                            if (ParameterUserProfile.OwnerProfile.totalPaidPoint <= 0)
                                            {
                                                StartCoroutine(CreateBuyItemDialog());
                                            }
                                            else
                                            {
                                                LoadJsons_RecoveryEnergy json = gameObject.AddComponent<LoadJsons_RecoveryEnergy>();
                                                json.onFinish = RecoveryEnergyDelegate;
                                            }
                                        });
                                }
                            }
                        },
                        {
                             DialogController.selector.no,new DialogController.Customize() {
                                text=Message[3],
                                action=()=>{
                                    DialogController.setActive(false,false);
                                }
                            }
                        },
                    }
            );
            Debug.Log("SetActive APEvent_Lobby_DungeonSubMenu.Event_Select_RecoveryEnergy ================================================================");
        }
        else
        {
            // The lock applies only to entering the quest; the dialog branches above do not set
            // it.
            if (IsSelected) { return; }
            IsSelected = true; //連打防止フラグをオンにする

            // SendMessage reaches every component on this GameObject that has the named method,
            // with this instance as argument.
            SendMessage(APEvent_Lobby_Dungeon.methodname_Load_Coop, this);
        }
    }
    
    /// <summary>
    /// Only instances that already carry quest data build their UI; the rank_base copies get theirs
    /// before Start runs.
    /// </summary>
    void Start()
    {
        if (currentdata != null)
        {
            // Returns the quest's isEnabled. It falls back to a same-typed component on the
            // parent, and gives false when neither has data.
            Func<bool> get_isDisabled = () => {
                        if (currentdata != null)
                        {
                            return (currentdata as QuestListSub).isEnabled;
                        }
                        else
                        {
                            IAPEvent_Lobby_Dungeon parent = transform.parent.GetComponent(GetType()) as IAPEvent_Lobby_Dungeon;
                            if (parent != null)
                            {
                                return (parent.currentdata as QuestListSub).isEnabled;
                            }
                        }
                        return false;
                    };
            // The lambda is evaluated here while the element is built, and currentdata is non-null
            // at this point. So the button state is this quest's isEnabled, converted to text.
            new LPDNGUI()
                .Ready(transform.parent, new UriElement()
                    {
                        APEvent = GetType().ToString(),
                        UIButton_isEnabled = get_isDisabled().ToString(),
                    }
                ).Execute(gameObject);
        }

    }
    void Event_Select_Prev()
    {
        //連打防止チェック
        if (IsSelected) { return; } IsSelected = true;

        // The lock is set before the sound and transition and is cleared only by OnEnable.
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
    }

    /// <summary>
    /// Callback for the recovery request. A null result, such as a failed request, changes nothing.
    /// </summary>
    private void RecoveryEnergyDelegate(RecoveryEnergy result)
    {
        if (result != null)
        {
            UserProfile profile = ParameterUserProfile.OwnerProfile;
            // The profile is read, changed and assigned back, so the new stamina is stored through
            // the OwnerProfile setter.
            profile.stamina = result.stamina;
            ParameterUserProfile.OwnerProfile = profile;

            //スタミナ回復クールタイム時間表示を0にリセットする
            LocalPush.maxLifeTime = 0;

            //スタミナを回復しましたのダイアログ
            CreateSubmitDialog("APEvent_Lobby_DungeonSubMenu.RecoveryEnergy_Complete");

            // After local stamina is updated and the notice shown, the full owner profile is
            // reloaded through polling.
            LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);
        }
    }
    /// <summary>
    /// Shows a notice with one submit button; the message must split on commas into at least three
    /// parts: two for the dialog and one for the button.
    /// </summary>
    private void CreateSubmitDialog(string MessageName)
    {
        // Messages are looked up by key for this transform.
        string[] Message = Messages.get(transform, MessageName).Split(",".ToCharArray());
        DialogController.setActive(new string[] { Message[0], Message[1], }
            , new Dictionary<DialogController.selector, DialogController.Customize>()
                {
                    {
                        DialogController.selector.submit,new DialogController.Customize() {
                            text=Message[2],
                            action=()=>{
                                DialogController.setActive(false,false);
                            }
                        }
                    },
                }
        );
        Debug.Log("SetActive CreateSubmitDialog : {0}================================================================", MessageName);
    }
    /// <summary>
    /// Runs as a coroutine started from the recovery dialog's close callback. It opens the purchase
    /// prompt after 0.1 seconds.
    /// </summary>
    IEnumerator CreateBuyItemDialog()
    {
        yield return new WaitForSeconds(0.1f);

        string[] Message = Messages.get(transform, "APEvent_Lobby_DungeonSubMenu.Buy_Item").Split(",".ToCharArray());
        DialogController.setActive(new string[] { Message[0], Message[1], }
            , new Dictionary<DialogController.selector, DialogController.Customize>()
                {
                    {
                        DialogController.selector.yes,new DialogController.Customize() {
                            text=Message[2],
                            action=()=>{
                                    #region 課金画面の起動処理で画面遷移しているので、一旦すべて戻してから課金画面を起動しています。

                                    // Shared by both lambdas below: the yes action hides the
                                    // MenuSub object, and the completion callback shows it again.
                                    GameObject sub=null;
                                    System.Action OnTransitionComplete = (() =>
                                    {
                                        // Runs when the purchase transition completes: it steps
                                        // the new purchase state through ShopStart and
                                        // Staminadrink, removes it, and reshows the quest menu.
                                        LLState_Purchase buy_state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Purchase)) as LLState_Purchase;
                                        buy_state.changeState(typeof(LLState_Purchase_ShopStart));
                                        buy_state.changeState(typeof(LLState_Purchase_Staminadrink));
                                        LocationEntityBase<BackGroundFrame>.RemoveLocation(buy_state);
                                        sub = getListObject(objectType.MenuSub);
                                        if (sub!=null){
                                            NGUITools.SetActive(sub, true);
                                        }
                                    });

                                    // Any purchase state already present is stepped through the
                                    // same two states and removed before a new one is installed.
                                    LLState_Purchase state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Purchase)) as LLState_Purchase;
                                    if (state != null)
                                    {
                                        state.changeState(typeof(LLState_Purchase_ShopStart));
                                        state.changeState(typeof(LLState_Purchase_Staminadrink));
                                        LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
                                    }
                                    // Assigning additive_state installs the new purchase state,
                                    // which calls OnTransitionComplete when done.
                                    BackGroundFrame.additive_state = new LLState_Purchase(OnTransitionComplete);
                                    #endregion
                                    DialogController.setActive(false, false);
                                    // The quest menu is hidden while the purchase screen is up; a
                                    // missing MenuSub registration is skipped.
                                    sub = getListObject(objectType.MenuSub);
                                    if (sub != null)
                                    {
                                        NGUITools.SetActive(sub, false);
                                    }
                                }
                        }
                    },
                    {
                        DialogController.selector.no,new DialogController.Customize() {
                            text=Message[3],
                            action=()=>{DialogController.setActive(false,false);}
                        }
                    },
                }
        );
        Debug.Log("SetActive CreateBuyItemDialog : APEvent_Lobby_DungeonSubMenu.Buy_Item================================================================");
        yield break;
    }

    /// <summary>
    /// Sets a reward icon sprite from the reward type of slot objId minus icon01; e.g. icon03 gives
    /// slot 2 and reads repeat_clear_reward3.
    /// </summary>
    void setRewardIcon(objectType objId)
    {
        QuestListSub data = currentdata as QuestListSub;
        UISprite icon = getListObject(objId).GetComponent<UISprite>();

        // Indexed directly by reward type 0 to 8, so several types share a sprite. Type 7 is
        // replaced below by a material lookup.
        string[] spriteName = {"map_icon_card","map_icon_jem","map_icon_jem","map_icon_coin","map_icon_card",
                                "map_icon_friend","map_icon_card","map_icon_card","map_icon_trade"};

        // Enum subtraction yields the slot because icon01 to icon05 are declared in sequence.
        int index =objId - objectType.icon01;
        int type=0;
        switch (index)
        {
            case 4:type=data.repeat_clear_reward5;break;//reward5
            case 3:type=data.repeat_clear_reward4;break;//reward4
            case 2:type=data.repeat_clear_reward3;break;//reward3
            case 1:type=data.repeat_clear_reward2;break;//reward2
            case 0:type=data.repeat_clear_reward1;break;//reward1
        }
        // Types at or beyond the array length leave the sprite unchanged.
        if (type != 7)
        {
            // Count() here is the LINQ extension over the array, the same as its Length.
            if (type < spriteName.Count())
            {
                icon.spriteName=spriteName[type];
            }
        }
        else
        {
            // Type 7 picks one of four material sprites by the material's monster kind; the small
            // book is the fallback.
            string[] subSpriteName = { "map_icon_book_mini","map_icon_book_big","map_icon_ribbon_mini","map_icon_ribbon_big"};
            int reward_id=0;
            switch (index)
            {
                case 4:reward_id=data.repeat_clear_reward_id5;break;//reward5
                case 3:reward_id=data.repeat_clear_reward_id4;break;//reward4
                case 2:reward_id=data.repeat_clear_reward_id3;break;//reward3
                case 1:reward_id=data.repeat_clear_reward_id2;break;//reward2
                case 0:reward_id=data.repeat_clear_reward_id1;break;//reward1
            }
            // Finds limit-break materials whose materialId matches this slot's reward id; only the
            // first match is used.
            var where = ISettingGetter<JsonData_GetLimitbreakMaterialInfo, LimitbreakMaterialInfo>.GetAll().Where(
                (c) => {
                    return c.Value.materialId == reward_id;
                }
            );
            // If no material matches, the small book sprite is used.
            if (where.Count() > 0)
            {
                MstMonster table = ISettingGetter<JsonData, MstMonster>.table(where.First().Value.img);
                // table.chr_kind must be numeric text, since int.Parse throws otherwise; kinds
                // 2001 to 2004 pick the four sprites in order.
                switch (int.Parse(table.chr_kind))
                {
                    default:icon.spriteName=subSpriteName[0];break;
                    case 2001://Small
                        icon.spriteName=subSpriteName[0];
                        break;
                    case 2002://Large
                        icon.spriteName=subSpriteName[1];
                        break;
                    case 2003://SmallRibbon
                        icon.spriteName=subSpriteName[2];
                        break;
                    case 2004://LargeRibbon
                        icon.spriteName=subSpriteName[3];
                        break;
                }
            }
            else
            {
                icon.spriteName = subSpriteName[0];
            }
        }
    }

    /// <summary>
    /// Disps the menu rank.
    /// </summary>
    void DispMenuRank()
    {
        // The sound plays before the MenuSub check, so it also plays when the method returns
        // early.
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        QuestListSub data = currentdata as QuestListSub;
        // The play-rank request is attached to the MenuSub object, so it must be registered.
        GameObject caller = getListObject(objectType.MenuSub);

        if (caller == null)
        {
            return;
        }

        // Any earlier request component is destroyed so a fresh request is made for the current
        // quest.
        LoadJsons_GetPlayRankData loadJsons_GetPlayRankData = caller.GetComponent<LoadJsons_GetPlayRankData>();
        if (loadJsons_GetPlayRankData != null)
        {
            Destroy(loadJsons_GetPlayRankData);
        }

        loadJsons_GetPlayRankData = caller.AddComponent<LoadJsons_GetPlayRankData>();

        // The map, part and quest ids are stored as strings and must parse as integers.
        loadJsons_GetPlayRankData.map_id = int.Parse(data.mapId);
        loadJsons_GetPlayRankData.part_id = int.Parse(data.partId);
        loadJsons_GetPlayRankData.quest_id = int.Parse(data.questId);
        // setMenuRank runs when the request completes, on the component that issued it.
        loadJsons_GetPlayRankData.onFinish = setMenuRank;
    }

    /// <summary>
    /// Fills the rank panel from the first loaded play-rank entry, then swaps the quest menu for
    /// the rank panel. With no data it returns and leaves the quest menu showing.
    /// </summary>
    void setMenuRank()
    {
        // Reads play-rank data stored by the request; only the first entry of the dictionary is
        // used.
        Dictionary<string, QuestPlayRankData> playRankData = ISettingGetter<JsonData_GetPlayRankData, QuestPlayRankData>.GetAll();

        if (playRankData.Count == 0) { return; }
        
        var setting = playRankData.First();
        QuestPlayRankData data = setting.Value;
        QuestListSub currentdata = this.currentdata as QuestListSub;

        GameObject caller = getListObject(objectType.MenuRank);
        UIAtlas atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("UI_LobbyMap", "UI_Atlas_cmn");
        {
            // The big rank sprite is optional; a missing child is skipped.
            Transform rank_big = caller.transform.FindChild("score_base/rank_big");

            if (rank_big)
            {
                UISprite icon = rank_big.GetComponent<UISprite>();
                if (icon.atlas==null)
                {
                    icon.atlas = atlas;
                }

                // High-score rank 5 to 1 shows S to D; any other rank hides the sprite.
                switch (data.highScore.rank)
                {
                    default:
                        icon.enabled = false;
                        break;
                    case 5:
                        icon.spriteName = "rank_big_S";
                        icon.enabled = true;
                        break;
                    case 4:
                        icon.spriteName = "rank_big_A";
                        icon.enabled = true;
                        break;
                    case 3:
                        icon.spriteName = "rank_big_B";
                        icon.enabled = true;
                        break;
                    case 2:
                        icon.spriteName = "rank_big_C";
                        icon.enabled = true;
                        break;
                    case 1:
                        icon.spriteName = "rank_big_D";
                        icon.enabled = true;
                        break;
                }
            }
        }
        {
            Transform Label_score = caller.transform.FindChild("score_base/Label_score_num");

            if (Label_score)
            {
                UILabel label = Label_score.GetComponent<UILabel>();
                // Rank 0 is treated as not cleared and shows a message in place of the score.
                if (data.highScore.rank == 0)
                {
                    label.text = Messages.get(transform, "APEvent_Lobby_DungeonSubMenu.NotClearScore");
                }
                else
                {
                    label.text = data.highScore.score.ToString();
                }
            }
        }
        // The reward rows are rebuilt before the panel becomes visible.
        setRankRewardItems(atlas);

        // Same objects CloseMenuRank toggles back, in reverse.
        getListObject(objectType.MenuSub).SetActive(false);
        getListObject(objectType.MenuRank_Point).SetActive(true);
        caller.SetActive(true);
    }

    /// <summary>
    /// Builds one grid row per rank reward from the template item_00. Rows go from result5 at the
    /// top, labelled S, to result1, labelled D. It returns early when there is no data, or when the
    /// grid, its UIGrid or the template is missing.
    /// </summary>
    void setRankRewardItems(UIAtlas atlas)
    {
        Dictionary<string, QuestPlayRankData> playRankData = ISettingGetter<JsonData_GetPlayRankData, QuestPlayRankData>.GetAll();
        if (playRankData.Count == 0) { return; }

        GameObject caller = getListObject(objectType.MenuRank);
        // Path is relative to the MenuRank object.
        Transform grid = caller.transform.FindChild("scroll_view/grid");

        if (grid == null) { return; }

        UIGrid g = grid.GetComponent<UIGrid>();
        if (g == null) { return; }

        // grid is reused for each child lookup from here on; the UIGrid component is held
        // separately in g.
        grid = grid.Find("item_00");
        if (grid == null) { return; }

        var setting = playRankData.First();
        QuestPlayRankData data = setting.Value;
        // Five rows in fixed order: result5 first and result1 last, matching the S to D labels set
        // by index below.
        List<QuestPlayRankData.RewordDataInfo> rankResult = new List<QuestPlayRankData.RewordDataInfo>();
        rankResult.Add(data.result5);
        rankResult.Add(data.result4);
        rankResult.Add(data.result3);
        rankResult.Add(data.result2);
        rankResult.Add(data.result1);

        // The template stays in the grid but hidden; only clones are shown.
        GameObject item_00 = grid.gameObject;
        NGUITools.SetActive(item_00, false);

        // Rows from a previous opening are destroyed first, so reopening the panel never stacks
        // rows.
        if (rankObj == null)
        {
            rankObj = new List<GameObject>();
        }
        else
        {
            rankObj.ForEach(obj => Destroy(obj.gameObject));
            rankObj.Clear();
        }
        for (int i = 0; i < rankResult.Count(); ++i)
        {
            var result = rankResult.ElementAt(i);
            // Zero-padded names such as item_0000 to item_0004 keep the rows in index order when
            // the grid sorts them.
            GameObject item_i = Instantiate(item_00) as GameObject;
            item_i.name = string.Format("item_{0:0000}", i);
            Vector3 pos = item_i.transform.localPosition;
            Vector3 scale = item_i.transform.localScale;
            Quaternion rot = item_i.transform.localRotation;

            // Local position, scale and rotation are saved before reparenting and restored after,
            // so each clone keeps the template's local transform under the grid.
            item_i.transform.parent = g.transform;
            item_i.transform.localPosition = pos;
            item_i.transform.localScale = scale;
            item_i.transform.localRotation = rot;

            rankObj.Add(item_i);
            NGUITools.SetActive(item_i, true);

            grid = item_i.transform.Find("icon_rank");
            if (grid)
            {
                UISprite icon = grid.GetComponent<UISprite>();
                if (icon.atlas == null) { icon.atlas = atlas; }
                // Row index 0 to 3 maps to S, A, B and C; index 4 falls to the default, D.
                switch (i)
                {
                    default: icon.spriteName = "rank_D"; break;
                    case 3: icon.spriteName = "rank_C"; break;
                    case 2: icon.spriteName = "rank_B"; break;
                    case 1: icon.spriteName = "rank_A"; break;
                    case 0: icon.spriteName = "rank_S"; break;
                }
            }
            UILabel Label_item = null;
            grid = item_i.transform.Find("Label_item");
            if (grid)
            {
                Label_item = grid.GetComponent<UILabel>();
            }
            // Icon slots in order: other, jem, coin, friend and trade, indexed 0 to 4 by the
            // category cases below. All slots are hidden first, so only the matching one shows.
            var icon_all = item_i.transform.Find("icon_all");
            Transform[] icon_item;
            if(icon_all){
                icon_all.gameObject.SetActive(true);
                icon_item=new Transform[]{
                    icon_all.Find("icon_other") as Transform,
                    icon_all.Find("icon_jem") as Transform,
                    icon_all.Find("icon_coin") as Transform,
                    icon_all.Find("icon_friend") as Transform,
                    icon_all.Find("icon_trade") as Transform,
                };
            }else{
                // Without icon_all the five slots are all null, and every icon step below is
                // skipped.
                icon_item = new Transform[5];
            }
            foreach (Transform t in icon_item)
            {
                if (t != null)
                {
                    NGUITools.SetActive(t.gameObject, false);
                }
            }


            // Cards and items take name and image from the monster table. Evolution materials
            // first resolve their monster through the limit-break table. Point, money and trade
            // categories show a fixed message and their own icon, and unlisted categories show
            // nothing.
            switch (result.rewardDetail.category)
            {
                case QuestPlayRankData.RewordDetailInfo.DataCategory.Card:
                case QuestPlayRankData.RewordDetailInfo.DataCategory.Item:
                    // For cards and items the icon is filled only inside the label check, so a row
                    // without Label_item shows no item icon.
                    if (Label_item != null)
                    {
                        var table = ISettingGetter<JsonData, MstMonster>.table(result.rewardDetail.item_id);
                        Label_item.text = table != null ? table.name : string.Empty;
                        if (icon_item[0] != null)
                        {
                            Transform icon = icon_item[0].Find("icon_item") as Transform;
                            if (icon != null)
                            {
                                icon.GetComponent<UISprite>().spriteName = (table != null) ? table.image : string.Empty;
                            }
                            NGUITools.SetActive(icon_item[0].gameObject, true);
                        }
                    }
                    break;
                case QuestPlayRankData.RewordDetailInfo.DataCategory.EvolutionMaterial:
                    // item_id is text here, parsed to compare with materialId; a row with no
                    // matching material keeps its label and icons blank.
                    var where = ISettingGetter<JsonData_GetLimitbreakMaterialInfo, LimitbreakMaterialInfo>.GetAll().Where(
                        (c) => {
                            return c.Value.materialId == int.Parse(result.rewardDetail.item_id);
                        }
                    );
                    if (where.Count() > 0)
                    {
                        var table = ISettingGetter<JsonData, MstMonster>.table(where.First().Value.img);
                        if (Label_item != null)
                        {
                            Label_item.text = table != null ? table.name : string.Empty;
                        }
                        if (icon_item[0] != null)
                        {
                            Transform icon = icon_item[0].Find("icon_item") as Transform;
                            if (icon != null)
                            {
                                icon.GetComponent<UISprite>().spriteName = (table != null) ? table.image : string.Empty;
                            }
                            NGUITools.SetActive(icon_item[0].gameObject, true);
                        }
                    }
                    break;

                // Both point categories share the jem slot and one message.
                case QuestPlayRankData.RewordDetailInfo.DataCategory.ChargePoint:
                case QuestPlayRankData.RewordDetailInfo.DataCategory.NoChargePoint:
                    if (Label_item != null)
                    {
                        Label_item.text = Messages.get(transform, "APEvent_Lobby_DungeonSubMenu.ChargePoint");
                    }
                    if (icon_item[1] != null)
                    {
                        NGUITools.SetActive(icon_item[1].gameObject, true);
                    }
                    break;
                case QuestPlayRankData.RewordDetailInfo.DataCategory.Money:
                    if (Label_item != null)
                    {
                        Label_item.text = Messages.get(transform, "APEvent_Lobby_DungeonSubMenu.Money");
                    }
                    if (icon_item[2] != null)
                    {
                        NGUITools.SetActive(icon_item[2].gameObject, true);
                    }
                    break;
                case QuestPlayRankData.RewordDetailInfo.DataCategory.FriendPoint:
                    if (Label_item != null)
                    {
                        Label_item.text = Messages.get(transform, "APEvent_Lobby_DungeonSubMenu.FriendPoint");
                    }
                    if (icon_item[3] != null)
                    {
                        NGUITools.SetActive(icon_item[3].gameObject, true);
                    }
                    break;
                case QuestPlayRankData.RewordDetailInfo.DataCategory.TradeItem:
                    if (Label_item != null)
                    {
                        Label_item.text = Messages.get(transform, "APEvent_Lobby_DungeonSubMenu.TradeItem");
                    }
                    if (icon_item[4] != null)
                    {
                        NGUITools.SetActive(icon_item[4].gameObject, true);
                    }
                    break;
                default:

                    break;
            }
            

            grid = item_i.transform.Find("Label_item_num");
            if (grid)
            {
                UILabel label = grid.GetComponent<UILabel>();
                // Counts above 1 show as e.g. "x3"; a count of 1 or less shows no number.
                if (1 < result.rewardDetail.count)
                {
                    label.text = string.Format("x{0}", result.rewardDetail.count);
                }
                else
                {
                    label.text = string.Empty;
                }
            }

            grid = item_i.transform.Find("icon_clear");
            if (grid)
            {
                // The clear mark follows the reword flag of the row's result.
                NGUITools.SetActive(grid.gameObject, result.reword);
            }
        }
        // The grid re-sorts and repositions the new rows on its next update.
        g.sorted = true;
        g.repositionNow = true;
    }

    /// <summary>
    /// Reverses the visibility set by setMenuRank. The rank rows stay built until the next opening
    /// replaces them.
    /// </summary>
    void CloseMenuRank()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

        getListObject(objectType.MenuRank).SetActive(false);
        getListObject(objectType.MenuRank_Point).SetActive(false);
        getListObject(objectType.MenuSub).SetActive(true);
    }
}
