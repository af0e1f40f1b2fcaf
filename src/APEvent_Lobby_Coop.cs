/*
 * Runs the co-op lobby screen. The player picks near, world or friend play, and then either hosts
 * or joins. To host, the player goes through a category menu and a quest sub-menu to a
 * start-matching request. To join, the player gets a room list and sends a join-matching request.
 * Each step switches the LLState_Lobby_Coop sub-state through changeCoopState, which records a
 * panel history that prevCoopState walks back; panel copies wait in CopyPanelStack until list
 * items, cloned from a template and bound to their data, are built into them. Loads are awaited by
 * polling predicates queued in QueboxCollection, and the static IsSelected flag keeps a second tap
 * from starting another flow.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Linq;

/// <summary>
/// Its fields and properties are static, so every instance of this component shares one selection,
/// one object registry, one panel stack and one room status.
/// </summary>
public class APEvent_Lobby_Coop : APEvent_Lobby_ChildBase
{

    /// <summary>
    /// Cast to int for the filterType of the room-list and start-matching loaders. The toggle
    /// handlers choose one value, checking near, then world, then friend.
    /// </summary>
    public enum FilterType
    {
        all = 0,   // | friend | near
        friend = 1,//   1     1       0
        near = 2,  //   2     0       1
    }

    /// <summary>
    /// Keys of listMainObject, parsed by SetMainTarget from the first comma part of a telegram
    /// parameter. Main is the root panel: it is hidden while a sub-flow runs and shown again by
    /// prevCoopState at the root.
    /// </summary>
    public enum objectMainType
    {
        None,
        Main,
        btn_nearplay,
        btn_worldplay,
        btn_friendplay,
    }
    /// <summary>
    /// Names of registered objects and panel parts. Their ToString forms are also keys of
    /// custom_node_string and lookup names passed to the menu, sub-menu and matching classes'
    /// getListObject.
    /// </summary>
    public enum objectType
    {
        None,
        MainLoader,
        Changer,
        Confirm,
        Confirm_Window,
        Menu,
        Menu_Window,
        Menu_Item,
        MenuSub,
        MenuSub_Window,
        MenuSub_Item,
        Remuneration,
        Remuneration_Item,
        Remuneration_Window,
        Remuneration_Achivement,
        Treasure_Window,
        Treasure_Item,
        Teamselect,
        Teamselect_Window,
        Teamselect_Item,
        Coop,
        Coop_Window,
        Coop_Item,
        ListBg,
        ListBgcolli,
        type_toggle_button,
        quest_menu_label,
        quest_menu_sub_label,
        UI_layout_collection_detail,
        UI_parts_card,
        MenuIcon00,
    }

    /// <summary>
    /// Connection data of the matched room (room id, host, port, server version, pass, matching id)
    /// and whether this user hosts. It is filled from entry "0" of the start or join matching
    /// result.
    /// </summary>
    public static PublicStatus CurrentStatus = new PublicStatus();
    /// <summary>
    /// Holds the string from the last successful location search. It stays null until
    /// Event_GetLocationInfo succeeds, and it is only sent when near filtering is chosen.
    /// </summary>
    public static string LocationInfo = null;

    /// <summary>
    /// Double-tap guard set by the back, part-select and join handlers. It is cleared by OnEnable,
    /// by the confirm dialog's no button and by the location error dialogs.
    /// </summary>
    static bool IsSelected = false;

    public static GameObject ParentPage { get; set; }

    /// <summary>
    /// Name arguments for FactoryPrefab.Create when cloning a panel or an item template. Item
    /// clones then take the template's name followed by a dot and the data index.
    /// </summary>
    static readonly string create_extrapanel_name = ":extraPanel";
    static readonly string create_extraitem_name = ":item";


    //------------------------   xml setting node string

    public static readonly string methodname_Load_CheckStart_Host = "Load_CheckStart_Host";
    /// <summary>
    /// Like the Host entry above it, each value equals the name of one of this class's Load_
    /// methods.
    /// </summary>
    public static readonly string methodname_Load_CheckStart_Guest = "Load_CheckStart_Guest";
    public static readonly string methodname_Load_CoopMatching = "Load_CoopMatching";
    public static readonly string methodname_Load_Menu = "Load_Menu";
    public static readonly string methodname_Load_MenuSub = "Load_MenuSub";
    public static readonly string methodname_Load_Confirm = "Load_Confirm";

    /// <summary>
    /// Maps an objectType name to the node-string suffix that AutoComponent passes to
    /// LoaderAttatch. For example, "Coop_Window" maps to ".Window.node_string".
    /// </summary>
    static readonly Dictionary<string, string> custom_node_string = new Dictionary<string, string>(){
        {objectType.Menu_Item.ToString(),".Item.node_string"},
        {objectType.MenuSub_Item.ToString(),".Item.node_string"},
        {objectType.Remuneration_Window.ToString(),".Window.node_string"},
        {objectType.Remuneration_Item.ToString(),".Item.node_string"},
        {objectType.Remuneration_Achivement.ToString(),".Achivement.node_string"},
        {objectType.Treasure_Item.ToString(),".Treasure_Item.node_string"},
        {objectType.Teamselect_Window.ToString(),".Window.node_string"},
        {objectType.Teamselect_Item.ToString(),".Item.node_string"},
        {objectType.Coop_Window.ToString(),".Window.node_string"},
        {objectType.Coop_Item.ToString(),".Item.node_string"},
    };


    //------------------------    memory

    static Dictionary<objectType, GameObject> listObject = new Dictionary<objectType, GameObject>();

    /// <summary>
    /// 生成したパネルのGameObjectを保存しておく。本来はRegisterPoolを使いたいがなぜかその方法は上手くいかない。
    /// </summary>
    static Dictionary<object, GameObject> CopyPanelStack = new Dictionary<object, GameObject>();


    //------------------------    signature variables

    private static LobbyCoopCurrent currentData
    {
        // Every state property below forwards to this object. With no Lobby_Coop instance, getters
        // return null, 0 or false and setters drop the value, so current_deck then reads 0.
        get
        {
            return LocationEntityBase<Lobby_Coop>.getInstance() != null
                ? LocationEntityBase<Lobby_Coop>.getInstance().currentData
                : null
                ;
        }
    }

    /// <summary>
    /// Holds the main buttons and the Main panel. It is null without a Lobby_Coop instance, so
    /// getListObject(objectMainType) and the handlers that index it need that instance.
    /// </summary>
    public static Dictionary<objectMainType, GameObject> listMainObject
    {
        get { return currentData == null ? null : currentData.listMainObject; }
        set { if (currentData != null) { currentData.listMainObject = value; } }
    }


    /// <summary>
    /// カテゴリのIndex
    /// </summary>
    public static string current_categ_index
    {
        // String key into _categories. current_categ_reset sets it to "1", and the current_categ
        // setter nulls it.
        get { return currentData == null ? null : currentData.current_categ_index; }
        set { if (currentData != null) { currentData.current_categ_index = value; } }
    }

    /// <summary>
    /// Holds a category chosen directly, which current_categ returns ahead of the indexed lookup.
    /// prevCoopState clears it when going back at the root panel.
    /// </summary>
    public static QuestCategList _current_categ_event
    {
        get { return currentData == null ? null : currentData.current_categ_event; }
        set { if (currentData != null) { currentData.current_categ_event = value; } }
    }

    /// <summary>
    /// 全カテゴリ
    /// </summary>
    static Dictionary<string, QuestCategList> _categories
    {
        get
        {
            return currentData == null ? null : currentData.categories;
        }
        set
        {
            if (currentData != null)
            {
                currentData.categories = value;
            }
        }
    }


    /// <summary>
    /// 選択したmenuの中身を格納しておく
    /// </summary>
    public static QuestList current_quest
    {
        // Set by Load_MenuSub from the tapped menu item's data. Set_MenuSub shows its name on the
        // sub-menu label.
        get { return currentData == null ? null : currentData.current_quest; }
        set { if (currentData != null) { currentData.current_quest = value; } }
    }
    /// <summary>
    /// The host path takes it from the tapped sub-menu item. The guest path builds a new one from
    /// the matched quest's name and stamina and later adds map, part and quest ids from the join
    /// result.
    /// </summary>
    public static QuestListSub current_questsub
    {
        get { return currentData == null ? null : currentData.current_questsub; }
        set { if (currentData != null) { currentData.current_questsub = value; } }
    }
    /// <summary>
    /// Both check-start paths set it to the owner's main deck id before sending it as select_deck.
    /// </summary>
    public static int current_deck
    {
        get { return currentData == null ? 0 : currentData.current_deck; }
        set { if (currentData != null) { currentData.current_deck = value; } }
    }
    public static QuestCooper current_cooper
    {
        get { return currentData == null ? null : currentData.current_cooper; }
        set { if (currentData != null) { currentData.current_cooper = value; } }
    }

    /// <summary>
    /// Links the two list loads: Load_QuestList sets it when the category changed, and
    /// Load_QuestListSub reloads only then and clears it.
    /// </summary>
    public static bool reload_quest_list
    {
        get { return currentData == null ? false : currentData.reload_quest_list; }
        set { if (currentData != null) { currentData.reload_quest_list = value; } }
    }

    static void current_categ_reset()
    {
        current_categ_index = "1";
    }

    /// <summary>
    /// Builds a fresh snapshot on each read, so a later assignment to the three properties does not
    /// alter a combine already handed to a loader. Reading it also runs the current_categ getter,
    /// which may refill _categories or reset the index.
    /// </summary>
    public static QuestDataCombine current_quest_combine
    {
        get
        {
            return new QuestDataCombine()
            {
                categ = current_categ,
                quest = current_quest,
                sub = current_questsub
            };
        }
    }

    /// <summary>
    /// Resolution order: a directly set category wins. Otherwise, with a non-null _categories, an
    /// empty dictionary is refilled from QuestCategTrn.mergeMaster, a null index becomes "1", and
    /// the entry at that index is returned. The result is null when _categories is null or the
    /// index is not a key.
    /// </summary>
    public static QuestCategList current_categ
    {
        get
        {
            if (_current_categ_event != null)
            {
                return _current_categ_event;
            }
            else if (_categories != null)
            {
                if (_categories.Count == 0)
                {
                    _categories = QuestCategTrn.mergeMaster();
                }

                if (current_categ_index == null)
                {
                    current_categ_reset();
                }
                if (!String.IsNullOrEmpty(current_categ_index) && _categories.ContainsKey(current_categ_index))
                {
                    return _categories[current_categ_index];
                }
            }
            return null;
        }
        // Any assignment, null included, drops the index. After panelReset assigns null, the next
        // read finds no event category, resets the index to "1" and returns that entry if present.
        set
        {
            current_categ_index = null;
            _current_categ_event = value;
        }
    }

    /// <summary>
    /// Parameter format is "name,bool": "btn_nearplay,true" registers the sender under
    /// btn_nearplay, replacing any earlier object, and activates it. Both parts are required here,
    /// unlike SetTarget, and Boolean.Parse accepts only true or false, ignoring case and
    /// surrounding white space.
    /// </summary>
    void SetMainTarget(VALVORIASendMessageTelegram args)
    {
        string[] arg = args.Parameter.Split(',');
        listMainObject[arg[0].parseEnum<objectMainType>()] = args.gameObject;
        args.gameObject.SetActive(Boolean.Parse(arg[1]));

        switch (arg[0].parseEnum<objectMainType>())
        {
            case objectMainType.btn_nearplay:
                break;
            case objectMainType.btn_worldplay:
                break;
            case objectMainType.btn_friendplay:
                break;
        }
    }


    //------------------------    events

    void OnEnable()
    {
        // 左の状態図でNormalからこの状態図に遷移するために選択になっていたのを解除
        IsSelected = false;
    }

    /// <summary>
    /// IsSelected stays true after the state change, so further back taps are ignored until
    /// OnEnable clears the flag.
    /// </summary>
    void Event_BackToMode()
    {
        if (IsSelected)
        {
            return;
        }
        IsSelected = true;
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

        changeState(typeof(LLState_Lobby_QuestMode));
    }

    /// <summary>
    /// Opens the co-op lobby: the way in for a button of another screen (the quest mode's co-op
    /// button) that carries this handler.
    /// </summary>
    void Event_Select_Coop()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        changeState(typeof(LLState_Lobby_Coop));
    }

    /// <summary>
    /// Host entry point. Near play asks the player to confirm a location search first; world and
    /// friend play go straight to the category menu.
    /// </summary>
    void Event_PartSelect()
    {
        if (IsSelected)
        {
            return;
        }
        IsSelected = true;
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        UIToggle isNear = getListObject(objectMainType.btn_nearplay).GetComponent<UIToggle>();
        if (isNear.value)
        {
            //   位置検索用のメッセージを引っ張ってくる
            string[] texts = Messages.get(this.transform).Split(',');
            // The message under this transform is split by commas: parts 0 and 1 are the dialog
            // texts, and parts 2 and 3 are the yes and no labels, so it needs at least four parts.
            DialogController.setActive(
                new[] { texts[0], texts[1] },
                new Dictionary<DialogController.selector, DialogController.Customize>()
                {
                    {DialogController.selector.yes,new DialogController.Customize(){
                        text = texts[2],
                        action = ()=>
                        {
                            // The dialog closes first. IsSelected stays set during the search, and
                            // only the search's error dialogs release it.
                            DialogController.setActive(false);
                            Event_GetLocationInfo(()=>{
                                Event_PartSelectSub();
                            });
                        }
                    }},
                    {DialogController.selector.no,new DialogController.Customize(){
                        text = texts[3],
                        action = ()=>
                        {
                            // Declining releases the guard so the player can pick a mode again.
                            IsSelected = false;
                            DialogController.setActive(false);
                        }
                    }}
                }
            );
        }
        else
        {
            Event_PartSelectSub();
        }
    }
    /// <summary>
    /// Hides the Main panel and opens the menu for the category type that QuestCategList.getType(2)
    /// returns.
    /// </summary>
    void Event_PartSelectSub()
    {
        listMainObject[objectMainType.Main].SetActive(false);
        Load_Menu(this, QuestCategList.getType(2));
    }

    /// <summary>
    /// Guest entry point with the same near-play confirmation as Event_PartSelect, but it leads to
    /// the room list through Load_CoopMatching.
    /// </summary>
    void Event_Join()
    {
        if (IsSelected)
        {
            return;
        }
        IsSelected = true;
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        UIToggle isNear = getListObject(objectMainType.btn_nearplay).GetComponent<UIToggle>();
        if (isNear.value)
        {
            //   位置検索用のメッセージを引っ張ってくる
            string[] texts = Messages.get(this.transform).Split(',');
            DialogController.setActive(
                new[] { texts[0], texts[1] },
                new Dictionary<DialogController.selector, DialogController.Customize>()
                {
                    {DialogController.selector.yes,new DialogController.Customize(){
                        text = texts[2],
                        action = ()=>
                        {
                            DialogController.setActive(false);
                            Event_GetLocationInfo(()=>{
                                Event_JoinSub();
                            });
                        }
                    }},
                    {DialogController.selector.no,new DialogController.Customize(){
                        text = texts[3],
                        action = ()=>
                        {
                            IsSelected = false;
                            DialogController.setActive(false);
                        }
                    }}
                }
            );
        }
        else
        {
            Event_JoinSub();
        }
    }
    void Event_JoinSub()
    {
        listMainObject[objectMainType.Main].SetActive(false);
        Load_CoopMatching(this);
    }

    /// <summary>
    /// Runs callback only after a successful search. If the service is unavailable or the search
    /// fails, it shows an error dialog whose button releases IsSelected, and callback is not
    /// called.
    /// </summary>
    void Event_GetLocationInfo(Action callback)
    {
        Debug.Log("==================== Event_GetLocationInfo");
        if (!LocationInfoData.IsEable())
        {
            // Error messages use the same comma layout: parts 0 and 1 are the dialog texts and
            // part 2 is the button label.
            string[] errorTexts = Messages.get(this.transform, "Event_GetLocationInfo.EnableError").Split(',');
            DialogController.setActive(
                new[] { errorTexts[0], errorTexts[1] },
                new Dictionary<DialogController.selector, DialogController.Customize>()
                {
                    {
                        DialogController.selector.submit, new DialogController.Customize(){
                            text = errorTexts[2],
                            action = ()=>
                            {
                                IsSelected = false;
                                DialogController.setActive(false);
                            }
                        }
                    }
                }
            );
            return;
        }
        // The search starts before the observer is queued. The loading indicator shown here is
        // hidden again as the first step of locationGetExec.
        LocationInfoData.SearchStart();
        Func<bool> observeLoad = () => LocationInfoData.isLoaded();
        LoadBase.isLoading(true, "Event_GetLocationInfo");
        Action locationGetExec = () =>
        {
            LoadBase.isLoading(false, "Event_GetLocationInfo");
            if (LocationInfoData.IsSuccess())
            {
                Debug.Log("==================== LocationInfoData Success : {0}", LocationInfoData.GetLocationData());
                LocationInfo = LocationInfoData.GetLocationData();
                callback();
            }
            else
            {
                Debug.Log("==================== LocationInfoData Failed");
                string[] errorTexts = Messages.get(this.transform, "Event_GetLocationInfo.GetError").Split(',');
                DialogController.setActive(
                    new[] { errorTexts[0], errorTexts[1] },
                    new Dictionary<DialogController.selector, DialogController.Customize>(){
                        {
                            DialogController.selector.submit, new DialogController.Customize(){
                                text = errorTexts[2],
                                action = ()=>
                                {
                                    IsSelected = false;
                                    DialogController.setActive(false);
                                }
                            }
                        }
                    }
                );
            }
            // The search is stopped on success and failure alike; on success, callback has already
            // run by this point.
            LocationInfoData.SearchStop();
        };

        QueboxCollection.createQueboxAndAddQue("Event_GetLocationInfo.GetLocationInfo", observeLoad, () =>
        {
            locationGetExec();
        });
    }

    /// <summary>
    /// Hides Main and hands BackGroundFrame a new matching lobby state as next_state. It neither
    /// changes the coop panel nor records history.
    /// </summary>
    void Event_Select_Call_LLState_Matching()
    {
        listMainObject[objectMainType.Main].SetActive(false);
        BackGroundFrame.next_state = new LLState_MatchingLobby();
    }

    /// <summary>
    /// Reuses the LoadJsons_QuestListTrn component on the Lobby object when its target category
    /// matches current_categ by type and index. Otherwise it reloads through QuestListTrn, passing
    /// callback along, and flags the sub-list for reload too.
    /// </summary>
    static void Load_QuestList(Action callback)
    {
        //  curret_categを使ってLobbyQuestを読み込む
        LoadJsons_QuestListTrn targetdata = LocationEntityBase<Lobby>.getInstance().GetComponent<LoadJsons_QuestListTrn>();

        Func<LoadJsons_QuestListTrn, bool> toReLoad = (LoadJsons_QuestListTrn List) =>
        {
            // Example: a loaded list for type 2, index 1 against a current category of type 2,
            // index 3 differs in index, so the list reloads.
            bool to_reload = (List == null || List.target_quest_data.categ.type != current_categ.type || List.target_quest_data.categ.index != current_categ.index);
            Debug.Log("*************************************** List.toReLoad {0}", to_reload);
            return to_reload;
        };

        if (toReLoad(targetdata))
        {
            reload_quest_list = true;
            QuestListTrn.LoadToQuestListMerge(LocationEntityBase<Lobby>.getInstance().gameObject, current_quest_combine, callback);
        }
        else
        {
            // Without a reload, lastQuestDataCombine still receives the current selection, as the
            // merge load is given it on the other branch.
            QuestDataUtility.lastQuestDataCombine = current_quest_combine;
            callback();
        }
    }

    /// <summary>
    /// Reloads the sub-list only when Load_QuestList flagged a category change. The toReLoad
    /// wrapper just logs its input and returns it.
    /// </summary>
    static void Load_QuestListSub(Action callback)
    {
        Func<bool, bool> toReLoad = (bool b) =>
        {
            Debug.Log("************************************** Sub.toReLoad {0}", b);
            return b;
        };

        if (toReLoad(reload_quest_list))
        {
            // Cleared before loading, so the next call skips the reload unless Load_QuestList sets
            // the flag again.
            reload_quest_list = false;

            QuestListSubTrn.LoadToQuestListMerge(LocationEntityBase<Lobby>.getInstance().gameObject, current_quest_combine, callback);
        }
        else
        {
            QuestDataUtility.lastQuestDataCombine = current_quest_combine;
            callback();
        }
    }

    /// <summary>
    /// Unity's SendMessage calls the named method on every MonoBehaviour of this GameObject. None
    /// of these three target names is defined in this class.
    /// </summary>
    void Event_Select_Call_Shop()
    {
        SendMessage("Event_Select_Shop");
    }
    void Event_Select_Call_Kyouka()
    {
        SendMessage("Event_Select_Kyouka");
    }
    void Event_Select_Call_Sale()
    {
        SendMessage("Event_Select_Sale");
    }

    //------------------------    method

    public static GameObject getListObject(objectMainType type)
    {
        // Returns null for an unregistered type. It needs a Lobby_Coop instance, because
        // listMainObject is null without one.
        if (listMainObject.ContainsKey(type))
        {
            return listMainObject[type];
        }
        return null;
    }

    /// <summary>
    /// Looks up the static registry filled by SetTarget and returns null for a type never
    /// registered.
    /// </summary>
    public static GameObject getListObject(objectType type)
    {
        if (listObject.ContainsKey(type))
        {
            return listObject[type];
        }
        return null;
    }

    /// <summary>
    /// Parameter is "name" or "name,bool", and the optional flag sets the sender active or
    /// inactive: "ListBg,false" registers the object and hides it. A later telegram with the same
    /// name replaces the earlier object.
    /// </summary>
    void SetTarget(VALVORIASendMessageTelegram args)
    {
        string[] arg = args.Parameter.Split(',');
        listObject[arg[0].parseEnum<objectType>()] = args.gameObject;
        if (arg.Length > 1)
        {
            args.gameObject.SetActive(Boolean.Parse(arg[1]));
        }
        switch (arg[0].parseEnum<objectType>())
        {
            case objectType.ListBg:
                break;
            case objectType.ListBgcolli:
                // Registering the ListBgcolli object also sets the background mask visibility to
                // false.
                setVisibiltyOfBgMask(false);
                break;
        }
    }

    /// <summary>
    /// Only panel types listed in custom_node_string get auto components; any other name logs a
    /// warning and leaves the object unchanged.
    /// </summary>
    static void AutoComponent(GameObject copy, string paneltype)
    {
        if (custom_node_string.ContainsKey(paneltype))
        {
            LoaderAttatch.CreateAutoComponentObjectFromIndex(copy, custom_node_string[paneltype]);
        }
        else
        {
            Debug.LogWarning("missing of custom_node_string...   {0}", paneltype);
        }
    }

    //------------------------    common method

    /// <summary>
    /// 遷移するためのobserver生成しobserve完了時に遷移instanceを呼ぶ
    /// </summary>
    void _Wait_ChangeStatus(object from, Type nexttype, extraPanel_container container, Action callback)
    {
        // A copy left from an earlier visit to the same load target is destroyed first.
        // CopyPanelStack then holds at most one copy per target, and the Add below does not meet a
        // duplicate key.
        if (CopyPanelStack.ContainsKey(container.loadtarget))
        {
            Destroy(CopyPanelStack[container.loadtarget]);
            CopyPanelStack.Remove(container.loadtarget);
        }

        // The combined delegate async_then + callback invokes in that order, so callback can
        // already read the new copy from CopyPanelStack.
        Action async_then = () =>
            {
                CopyPanelStack.Add(container.loadtarget, FactoryPrefab.Create(container.getPanelObject(), create_extrapanel_name));
            };
        // Adds an extra wait. Because && short-circuits, ++nowtime runs only once the state exists
        // and reports progress finished, so the test first passes on the third such poll (nowtime
        // 3 > 2).
        int nowtime = 0;
        int totime = 2;
        Func<bool> observeLoad = () =>
            {
                return LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(nexttype) != null
                            && LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(nexttype).location_hundler.isProgressFinish
                            && ++nowtime > totime;
            };

        QueboxCollection.createQueboxAndAddQue(callback.GetHashCode().ToString() + nexttype.ToString(), observeLoad, async_then + callback);
    }

    /// <summary>
    /// Always replaces any T on the Lobby object with a fresh one and lets addComponentAfter set
    /// its request fields within this call. It then queues callback behind the readiness check.
    /// </summary>
    static void _Execute_load_OfGeneric<
                T, Tdata, Tdatasetting
            >(
                Action callback,
                Action<T> addComponentAfter
            )
        where T : ILoadJsonUserDefault<Tdata>, new()
        where Tdata : JsonData, new()
        where Tdatasetting : ISetting, new()
    {
        string keyname = typeof(T).ToString() + callback.GetHashCode();

        Func<bool> observeLoad = () =>
        {
            // Readiness comes from the GetInstance result that MyRefretion invokes for
            // ILoadJsonUserDefault<Tdata>, checked for null before isLoaded, rather than from the
            // component added below.
            return MyRefretion.MethodInvoke<ILoadJsonUserDefault<Tdata>>("GetInstance") != null && MyRefretion.MethodInvoke<ILoadJsonUserDefault<Tdata>>("GetInstance").isLoaded();
        };
        Action async_actions = callback;
        T getclz = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<T>();
        // Both branches add a new T and configure it; an existing one is merely destroyed first.
        if (getclz != null)
        {
            Destroy(getclz);
            T getInsert = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<T>();
            addComponentAfter(getInsert);
        }
        else if (getclz == null)
        {
            T getInsert = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<T>();
            addComponentAfter(getInsert);
        }
        QueboxCollection.createQueboxAndAddQue(keyname, observeLoad, async_actions);
    }

    /// <summary>
    /// Unlike _Execute_load_OfGeneric, an existing T is kept unless container.toReLoad says
    /// otherwise, and a kept T is not passed to addComponentAfter. When loaded, every Tdatasetting
    /// entry from ISettingGetter is built into the container's panel.
    /// </summary>
    static void _Execute_load_extraPanel_OfGeneric<
                T, Tdata, Tdatasetting
            >(
                extraPanel_container container,
                Action<T> addComponentAfter
            )
        where T : ILoadJsonUserDefault<Tdata>, new()
        where Tdata : JsonData, new()
        where Tdatasetting : ISetting, new()
    {
        string keyname = typeof(T).ToString() + container.GetHashCode();

        Func<bool> observeLoad = () =>
        {
            return MyRefretion.MethodInvoke<ILoadJsonUserDefault<Tdata>>("GetInstance") != null && MyRefretion.MethodInvoke<ILoadJsonUserDefault<Tdata>>("GetInstance").isLoaded();
        };

        Action async_actions = () =>
        {
            Execute_Load_extraPanel<Tdatasetting>(container, ISettingGetter<Tdata, Tdatasetting>.GetAll());
        };
        T getclz = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<T>();
        if (getclz != null)
        {
            if (container.toReLoad(getclz))
            {
                Destroy(getclz);
                T getInsert = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<T>();
                addComponentAfter(getInsert);
            }
        }
        else if (getclz == null)
        {
            T getInsert = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<T>();
            addComponentAfter(getInsert);
        }
        QueboxCollection.createQueboxAndAddQue(keyname, observeLoad, async_actions);
    }

    /// <summary>
    /// Same reuse rule, but a new T is added without configuration, and items come from
    /// container.getCollection() instead of a full settings read.
    /// </summary>
    static void _Execute_Load_extraItems_OfGeneric<
                T, Tdata
            >(
                extraPanel_container<Tdata> container
            )
        where T : ILoadJsonUserDefault<Tdata>, new()
        where Tdata : ISetting, new()
    {
        string keyname = typeof(T).ToString() + container.GetHashCode();

        Func<bool> observeLoad = () =>
        {
            return MyRefretion.MethodInvoke<ILoadJsonUserDefault<Tdata>>("GetInstance") != null && MyRefretion.MethodInvoke<ILoadJsonUserDefault<Tdata>>("GetInstance").isLoaded();
        };
        Action async_actions = () =>
        {
            Execute_Load_extraItems<Tdata>(container, container.getCollection());
        };
        T getclz = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<T>();
        if (getclz != null)
        {
            if (container.toReLoad(getclz))
            {
                Destroy(getclz);
                LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<T>();
            }
        }
        else if (getclz == null)
        {
            LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<T>();
        }
        QueboxCollection.createQueboxAndAddQue(keyname, observeLoad, async_actions);
    }

    /// <summary>
    /// A null or empty collection builds nothing, not even the template. Otherwise one inactive
    /// template is cloned under list_root_object and stays there, and each entry is cloned from it.
    /// </summary>
    static void Execute_Load_extraItems<Tdata>(extraPanel_container container, Dictionary<string, Tdata> Collection)
        where Tdata : class, new()
    {
        if (Collection != null && Collection.Count > 0)
        {
            GameObject origin_item = FactoryPrefab.Create(container.origin_item_object, create_extraitem_name);
            origin_item.SetActive(false);
            origin_item.transform.parent = container.list_root_object.transform;
            Action add_extraItems = () =>
            {
                foreach (KeyValuePair<string, Tdata> data in Collection)
                {
                    if (origin_item != null)
                    {
                        // A clone's name ends in its entry's index, so index 4 gives the template
                        // name followed by ".4", and Sort_Default later orders rows by these
                        // names. Each entry must be an ISetting for the index read here.
                        GameObject item_obj = FactoryPrefab.Create(origin_item, String.Format("{0}.{1}", origin_item.name,(data.Value as ISetting).index));
                        item_obj.SetActive(true);
                        // Reuses the apevent component if the clone already carries it, or else
                        // adds one. The next line needs apevent to implement IAPEvent_Lobby_Coop.
                        MonoBehaviour item_script = item_obj.GetComponent(container.apevent) as MonoBehaviour ?? item_obj.AddComponent(container.apevent) as MonoBehaviour;

                        (item_script as IAPEvent_Lobby_Coop).currentdata = data.Value as ISetting;

                        UIEventTrigger uiEvTrig = item_obj.GetComponent<UIEventTrigger>();
                        if (uiEvTrig != null)
                        {
                            // A click calls a method named "Event_Select_EntryOf_" followed by the
                            // container's xml_node_string on the item script.
                            uiEvTrig.onClick.Add(new EventDelegate(item_script, "Event_Select_EntryOf_" + (container.xml_node_string)));
                        }
                        AutoComponent(item_obj, container.xml_node_string);
                    }
                }
                if (container.list_root_object != null)
                {
                    UIGrid listroot_grid = container.list_root_object.GetComponentInChildren<UIGrid>();
                    if (listroot_grid != null)
                    {
                        Debug.Log("execute .repositionNow {0}", container.list_root_object);

                        // The grid is swapped for NGUIUtil_UIGrid_CustomSort, configured from it
                        // and set to reposition sorted by Sort_Factory's comparison; the original
                        // UIGrid is then destroyed.
                        NGUIUtil_UIGrid_CustomSort script = listroot_grid.gameObject.AddComponent<NGUIUtil_UIGrid_CustomSort>();
                        script.SetValiable(listroot_grid);
                        script.sorted = true;
                        script.method = Sort_Factory(container.apevent);
                        script.repositionNow = true;
                        Destroy(listroot_grid);
                    }
                }
            };

            // Invoked at once; the lambda only groups the steps.
            add_extraItems();
        }
    }

    /// <summary>
    /// Returns Sort_Default whatever type is passed.
    /// </summary>
    static Comparison<Transform> Sort_Factory(Type APEvent)
    {
        return Sort_Default();
    }

    /// <summary>
    /// Orders by name descending, the reverse of Sort_Default.
    /// </summary>
    static Comparison<Transform> Sort_QuestListSub()
    {
        return new Comparison<Transform>((a, b) =>
        {
            return string.Compare(b.name, a.name);
        });
    }

    /// <summary>
    /// Orders ascending with string.Compare, which compares text rather than numbers, so a row
    /// ending ".10" comes before one ending ".2".
    /// </summary>
    static Comparison<Transform> Sort_Default()
    {
        return new Comparison<Transform>((a, b) =>
        {
            return string.Compare(a.name, b.name);
        });
    }

    /// <summary>
    /// Requires a copy for container.loadtarget in CopyPanelStack, as _Wait_ChangeStatus stores it;
    /// otherwise the indexer throws KeyNotFoundException.
    /// </summary>
    public static void Execute_Load_extraPanel<T>(extraPanel_container container, Dictionary<string, T> Collection)
        where T : ISetting, new()
    {
        GameObject copy = CopyPanelStack[container.loadtarget];
        AutoComponent(copy, container.loadtarget.ToString());
        // With loaditem None, only the panel copy gets its components. Otherwise the copy becomes
        // the list root, and getItemObject supplies the item template.
        if (container.loaditem.ToString() != objectType.None.ToString())
        {
            container.list_root_object = copy;
            container.origin_item_object = container.getItemObject();
            Execute_Load_extraItems(container, Collection);
        }
    }

    //-------------------------------------------------------------        new

    void Load_Menu(object from, QuestCategList.typeCode current)
    {
        // Switches to the menu state unless it is already the current panel, then sets the
        // category by type alone, which clears current_categ_index. The chain is: wait for the
        // state and copy Menu_Window, load the quest list if the category changed, then fill the
        // menu in Set_Menu.
        Type xmlvariables = typeof(LLState_Lobby_CoopMenu);
        if (nextPanel == null || nextPanel.type != xmlvariables)
        {
            changeCoopState(xmlvariables);
        }
        current_categ = new QuestCategList()
        {
            type = (int)current
        };

        extraPanel_container container = new extraPanel_container()
        {
            state = xmlvariables,
            loaditem = objectType.Menu_Item,
            loadtarget = objectType.Menu_Window,
            getPanelObject = () => APEvent_Lobby_CoopMenu.getListObject(objectType.Menu_Window.ToString()),
        };
        _Wait_ChangeStatus(from, xmlvariables, container, () =>
        {
            Load_QuestList(() =>
            {
                Set_Menu(container);
            });
        });
    }
    /// <summary>
    /// Waits again for the menu state's progress to finish. It then builds one
    /// APEvent_Lobby_CoopMenu item per QuestList entry merged for current_categ.type, using the
    /// copy made by _Wait_ChangeStatus as the root.
    /// </summary>
    void Set_Menu(extraPanel_container container)
    {
        // Key example: this instance's hash followed by ".Set_Menu.", the state type name,
        // ".Menu_Window.Menu_Item".
        string key = this.GetHashCode().ToString() + ".Set_Menu." + container.state + "." + container.loadtarget + "." + container.loaditem;
        Func<bool> b = () => LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(container.state).location_hundler.isProgressFinish;
        Action then = () =>
        {
            GameObject copy = CopyPanelStack[container.loadtarget];
            AutoComponent(copy, container.loadtarget.ToString());
            Execute_Load_extraItems<QuestList>(
                new extraPanel_container()
                {
                    apevent = typeof(APEvent_Lobby_CoopMenu),
                    list_root_object = copy,
                    origin_item_object = APEvent_Lobby_CoopMenu.getListObject(container.loaditem.ToString()),
                    loaditem = container.loaditem
                },
                QuestListTrn.mergeMaster(current_categ.type)
                );
        };
        QueboxCollection.createQueboxAndAddQue(key, b, then);
    }

    /// <summary>
    /// Returns early when isSameType finds the sub-menu type as prevPanel. The label is blanked at
    /// once and refilled in Set_MenuSub. current_quest is read from the tapped item, which must
    /// implement IAPEvent_Lobby_Coop, only after the state is ready.
    /// </summary>
    void Load_MenuSub(object from)
    {
        Type nexttype = typeof(LLState_Lobby_CoopSubMenu);
        if (isSameType(nexttype))
        {
            return;
        }
        changeCoopState(nexttype);
        GameObject obj = APEvent_Lobby_CoopSubMenu.getListObject(objectType.quest_menu_sub_label.ToString());
        if (obj != null)
        {
            obj.GetComponentInChildren<UILabel>().text = string.Empty;
        }
        extraPanel_container container = new extraPanel_container()
        {
            state = nexttype,
            loaditem = objectType.MenuSub_Item,
            loadtarget = objectType.MenuSub_Window,
            getPanelObject = () => APEvent_Lobby_CoopSubMenu.getListObject(objectType.MenuSub_Window.ToString()),
        };
        _Wait_ChangeStatus(from, nexttype, container, () =>
        {
            current_quest = (from as IAPEvent_Lobby_Coop).currentdata as QuestList;

            Load_QuestListSub(() =>
            {
                Set_MenuSub(container);
            });
        });
    }
    /// <summary>
    /// Builds APEvent_Lobby_CoopSubMenu items from QuestListSubTrn.mergeMaster(), called without a
    /// category argument, and shows current_quest.name on the sub-menu label.
    /// </summary>
    void Set_MenuSub(extraPanel_container container)
    {
        string key = this.GetHashCode().ToString() + ".Set_MenuSub." + container.state + "." + container.loadtarget + "." + container.loaditem;
        Func<bool> b = () => LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(container.state).location_hundler.isProgressFinish;
        Action then = () =>
        {
            GameObject copy = CopyPanelStack[container.loadtarget];
            AutoComponent(copy, container.loadtarget.ToString());
            APEvent_Lobby_CoopSubMenu.getListObject(objectType.quest_menu_sub_label.ToString()).GetComponentInChildren<UILabel>().text = current_quest.name;
            Execute_Load_extraItems<QuestListSub>(
                new extraPanel_container()
                {
                    apevent = typeof(APEvent_Lobby_CoopSubMenu),
                    list_root_object = copy,
                    origin_item_object = APEvent_Lobby_CoopSubMenu.getListObject(container.loaditem.ToString()),
                    loaditem = container.loaditem
                },
                QuestListSubTrn.mergeMaster()
                );
        };
        QueboxCollection.createQueboxAndAddQue(key, b, then);
    }

    /// <summary>
    /// Guest room list. Unlike the menu paths, the container names its item template and event
    /// type, so Execute_Load_extraPanel builds one APEvent_Lobby_CoopMatching row per CoopRoomInfo.
    /// </summary>
    void Load_CoopMatching(object from)
    {
        Type xmlvariables = typeof(LLState_Lobby_CoopMatching);
        if (isSameType(xmlvariables))
        {
            return;
        }

        changeCoopState(xmlvariables);

        extraPanel_container container = new extraPanel_container()
        {
            from = from,
            apevent = typeof(APEvent_Lobby_CoopMatching),
            getPanelObject = () => APEvent_Lobby_CoopMatching.getListObject(objectType.Coop_Window.ToString()),
            getItemObject = () => APEvent_Lobby_CoopMatching.getListObject(objectType.Coop_Item.ToString()),
            state = xmlvariables,
            loadtarget = objectType.Coop_Window,
            loaditem = objectType.Coop_Item
        };

        // Configures the new LoadJsons_CoopRoomInfo before it loads. Near play also sends
        // LocationInfo, and with no toggle on, filterType keeps the loader's own value.
        Action<LoadJsons_CoopRoomInfo> after = (c) =>
        {
            UIToggle isNear = getListObject(objectMainType.btn_nearplay).GetComponent<UIToggle>();
            UIToggle isWorld = getListObject(objectMainType.btn_worldplay).GetComponent<UIToggle>();
            UIToggle isFriend = getListObject(objectMainType.btn_friendplay).GetComponent<UIToggle>();
            if (isNear.value)
            {
                c.filterType = (int)FilterType.near;
                c.location_info = LocationInfo;
            }
            else if (isWorld.value)
            {
                c.filterType = (int)FilterType.all;
            }
            else if (isFriend.value)
            {
                c.filterType = (int)FilterType.friend;
            }
            Debug.Log("************************************** type {0}", c.filterType);
            // A data-status result steps back one panel through prevCoopState.
            c.onDataStatusAfter = (status) =>
            {
                prevCoopState();
            };
            c.onSuccess = () =>
            {
                QuestCoopTutorial.is_tutorial_guest = true;
                Debug.Log("========================= LoadJsons_CoopRoomInfo success");
            };
        };

        // Loading starts only after the state is ready and the Coop_Window copy exists, because
        // Execute_Load_extraPanel reads that copy.
        _Wait_ChangeStatus(from, xmlvariables, container, () =>
        {
            _Execute_load_extraPanel_OfGeneric
                   <LoadJsons_CoopRoomInfo, JsonData_CoopRoomInfo, CoopRoomInfo>(
                       container, after
                   )
                   ;
        });
    }

    /// <summary>
    /// Host start, where from must be the tapped APEvent_Lobby_CoopSubMenu. The request is set from
    /// that quest, the main deck and the filter. On load, entry "0" is copied into CurrentStatus as
    /// host, and the check-start state opens even when that entry is absent.
    /// </summary>
    void Load_CheckStart_Host(object from)
    {
        Action<LoadJsons_CoopStartMatching> after = (c) =>
        {
            //   選択したパーティとデッキの情報を保存する

            current_questsub = (from as APEvent_Lobby_CoopSubMenu).currentdata as QuestListSub;
            // The co-op lobby has no team choice of its own: the main team plays.
            current_deck = ParameterUserProfile.OwnerProfile.mainDeckId;

            UIToggle isNear = getListObject(objectMainType.btn_nearplay).GetComponent<UIToggle>();
            UIToggle isWorld = getListObject(objectMainType.btn_worldplay).GetComponent<UIToggle>();
            UIToggle isFriend = getListObject(objectMainType.btn_friendplay).GetComponent<UIToggle>();
            if (isNear.value)
            {
                c.filterType = (int)FilterType.near;
                c.location_info = LocationInfo;
            }
            else if (isWorld.value)
            {
                c.filterType = (int)FilterType.all;
            }
            else if (isFriend.value)
            {
                c.filterType = (int)FilterType.friend;
            }
            // The map, part and quest ids come from the sub-menu entry, so current_questsub must
            // be set first, as the lines above do.
            c.select_deck = current_deck;
            c.map_id = current_questsub.mapId;
            c.part_id = current_questsub.partId;
            c.quest_id = current_questsub.questId;
            c.onDataStatusAfter = (status) =>
            {
                prevCoopState();
            };
            Debug.Log("************************************** type {0}, deck_id {1}, map_id {2}, part_id {3}, quest_id {4}", c.filterType, c.select_deck, c.map_id, c.part_id, c.quest_id);
        };

        Action async_actions = () =>
        {

            Dictionary<string, CoopStartMatching> data = ISettingGetter<JsonData_CoopStartMatching, CoopStartMatching>.GetAll();

            // Only the entry keyed "0" is read from the result.
            if (data.ContainsKey("0"))
            {
                CoopStartMatching d = data["0"];
                CurrentStatus.mRoomId = d.roomId;
                CurrentStatus.mHost = d.host;
                CurrentStatus.mPort = d.port;
                CurrentStatus.mServerVersion = d.serverVersion;
                CurrentStatus.mPass = d.pass;
                CurrentStatus.mMatchingId = d.matchingId;
                CurrentStatus.mUserHost = true;

                Debug.Log("****************************** room_id={0}, host={1}, port={2}, version={3}", d.roomId, d.host, d.port, d.serverVersion);
            }

            Type xmlvariables = typeof(LLState_Lobby_CoopCheckStart);
            changeCoopState(xmlvariables);
        };

        _Execute_load_OfGeneric
           <LoadJsons_CoopStartMatching, JsonData_CoopStartMatching, CoopStartMatching>(
               async_actions,
               after
            );

    }

    /// <summary>
    /// Guest start for the first entry of APEvent_Lobby_CoopMatching.Cooper. Unlike the host path,
    /// the check-start state opens only when result entry "0" exists.
    /// </summary>
    void Load_CheckStart_Guest(object from)
    {
        Action<LoadJsons_CoopJoinMatching> after = (c) =>
        {

            // Cooper[0] is taken as the chosen room, and its currentdata must be a CoopRoomInfo.
            APEvent_Lobby_CoopMatching coopper = APEvent_Lobby_CoopMatching.Cooper[0];
            CoopRoomInfo data = coopper.currentdata as CoopRoomInfo;

            c.room_id = data.roomId;
            current_deck = ParameterUserProfile.OwnerProfile.mainDeckId;
            c.select_deck = current_deck;
            c.matching_userId = data.gameuserId;

            c.onDataStatusAfter = (status) =>
            {
                prevCoopState();
            };
            Debug.Log("************************************** room_id {0}, deck_id {1}, matching_userId {2}", c.room_id, c.select_deck, c.matching_userId);
            Dictionary<string, CoopQuestListSub> questCoopList = ILoadJsonUserDefault<CoopQuestListSub>.GetInstance().GetAll();

            // Each match replaces current_questsub, so the last matching entry wins. With no
            // match, current_questsub keeps its earlier value.
            foreach (KeyValuePair<string, CoopQuestListSub> d in questCoopList)
            {
                //  questId partIdが一致したクエスト名
                if (d.Value.partId != data.partId || d.Value.questId != data.questId) continue;
                Debug.Log("******************************2 quest name {0}", d.Value.name);

                current_questsub = new QuestListSub();
                current_questsub.name = d.Value.name;
                current_questsub.stamina = d.Value.stamina;
            }
        };

        Action async_actions = () =>
        {
            Dictionary<string, CoopJoinMatching> data = ISettingGetter<JsonData_CoopJoinMatching, CoopJoinMatching>.GetAll();

            if (data.ContainsKey("0"))
            {
                CoopJoinMatching d = data["0"];

                // Writes into whatever current_questsub the lookup above left, so a quest must
                // have matched or been set earlier.
                current_questsub.mapId = d.stageId.map_id;
                current_questsub.partId = d.stageId.part_id;
                current_questsub.questId = d.stageId.quest_id;

                CurrentStatus.mRoomId = d.roomId;
                CurrentStatus.mHost = d.host;
                CurrentStatus.mPort = d.port;
                CurrentStatus.mServerVersion = d.serverVersion;
                CurrentStatus.mPass = d.pass;
                CurrentStatus.mMatchingId = d.matchingId;
                CurrentStatus.mUserHost = false;

                Debug.Log("****************************** room_id={0}, host={1}, port={2}, version={3}", d.roomId, d.host, d.port, d.serverVersion);

                Type xmlvariables = typeof(LLState_Lobby_CoopCheckStart);
                changeCoopState(xmlvariables);
            }
        };
        _Execute_load_OfGeneric
           <LoadJsons_CoopJoinMatching, JsonData_CoopJoinMatching, CoopJoinMatching>(
               async_actions,
               after
            );
    }


    void Load_Confirm(object from)
    {

    }


    void Event_Select_Prev()
    {
        StaticEvent_Select_Prev();
    }

    public static void StaticEvent_Select_Prev()
    {
        prevCoopState();
    }

    #region anotherinternal
    /// <summary>
    /// Reads PanelChangeControllerCollection's history. prevCoopState returns to this panel's type,
    /// and isSameType compares against it.
    /// </summary>
    public static PanelChangeContainer prevPanel
    {
        get
        {
            return PanelChangeControllerCollection.prevPanel;
        }
    }

    /// <summary>
    /// Returns the collection's current panel; Load_Menu checks it so that it does not switch to
    /// the menu state when already there.
    /// </summary>
    public static PanelChangeContainer nextPanel
    {
        get
        {
            return PanelChangeControllerCollection.currentPanel;
        }
    }

    /// <summary>
    /// Clears the history and the chosen category, so current_categ next falls back to index "1".
    /// </summary>
    public static void panelReset()
    {
        PanelChangeControllerCollection.Reset();
        current_categ = null;
    }

    /// <summary>
    /// Switches the LLState_Lobby_Coop added state to t and records t in the panel history unless
    /// isNextState is false. Going back passes false, so the return is not recorded as a new step.
    /// </summary>
    public static void changeCoopState(Type t, bool isNextState = true)
    {
        LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Coop>().changeLobbyState(t);
        if (isNextState)
        {
            PanelChangeControllerCollection.addPanel(new PanelChangeContainer { type = t });
        }
    }

    /// <summary>
    /// Steps back one panel and does nothing without a Lobby_Coop instance. With a previous panel,
    /// it switches to that type without recording it. At the root, it shows Main, clears the event
    /// category and passes typeof(System.Object) instead of a panel type. Either way, the previous
    /// entry is then removed.
    /// </summary>
    public static void prevCoopState()
    {
        if (LocationEntityBase<Lobby_Coop>.getInstance() == null)
        {
            return;
        }
        if (prevPanel == null)
        {
            listMainObject[objectMainType.Main].SetActive(true);
            _current_categ_event = null;
        }
        if (prevPanel != null)
        {
            changeCoopState(prevPanel.type, false);
        }
        else
        {
            changeCoopState(typeof(System.Object), false);
        }
        PanelChangeControllerCollection.RemovePrev();
    }

    /// <summary>
    /// Compares next with prevPanel's type. With no history, now stays null, so any real type gives
    /// false.
    /// </summary>
    static bool isSameType(Type next)
    {
        Type now = null;
        if (prevPanel != null)
        {
            now = prevPanel.type;
        }
        return (now == next);
    }

    /// <summary>
    /// Shows or hides the lobby footer and the ParameterUserProfile display together.
    /// </summary>
    public static void setVisibiltyOfLobby(bool bl)
    {
        LobbyFooterController.SetVisibilty(bl);
        ParameterUserProfile.SetVisibilty(bl);
    }

    public static void setVisibiltyOfBgMask(bool bl)
    {
    }
    #endregion

}
