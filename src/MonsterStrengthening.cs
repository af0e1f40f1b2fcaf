/*
 * Drives the lobby's monster strengthening screen. It waits until every prefab it checks has been
 * received through the Attatch_ methods, builds the list, menus, execution, drama, result, detail
 * and dialog views once in InitList, and then switches which of them are visible through
 * SetViewMode. A StrengtheningStep field, advanced each frame by updateControll, orders the work:
 * prefab loading, list setup on the lobby's start request, then Running. While Running,
 * ReqCombineInventory sends a combine request, and its callback plus an inventory reload lead
 * either to the drama or to an error dialog. Selection callbacks from the child views move between
 * base selection, material selection and the execution screen, and the back buttons and the device
 * back key reach the GoTo methods by their string names.
 */
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;

public class MonsterStrengthening : MonsterMenuRoot {
    public static readonly int material_max = 10;

    /// <summary>
    /// Top menu titles, loaded once by SetViewMode from a single comma-separated message and
    /// indexed by StrengtheningListType.
    /// </summary>
    private string[] _list_title;
    /// <summary>
    /// Name of the method the device back key sends through SendMessage. SetViewMode clears it
    /// first and then sets it per mode, so it stays null in the drama and result modes, and the
    /// back key then does nothing.
    /// </summary>
    private string onBackKeyMethod;

    /// 強化画面の進行度合い.
    public enum StrengtheningStep
    {
        /// プレハブをロード.
        WaitPrefabLoad,
        /// リスト画面初期化.
        ListInit,
       
        /// 合成命令終了まで待つ.
        WaitCombineInventory,
        /// カードリスト取得終了まで待つ.
        WaitGetInventoryList,
        /// 実行中.
        Running,
    }

    /// <summary>
    /// Current phase. updateControll advances it every frame, and ReqCombineInventory acts only
    /// while it is Running.
    /// </summary>
    StrengtheningStep step;

    /// <summary>
    /// Request component added by ReqCombineInventory. Any earlier one is destroyed before the new
    /// one is added, so repeated requests from that method do not pile up components.
    /// </summary>
    LoadJsons_CombineInventory ljCombineInventory;
    /// <summary>
    /// Last combine result stored by the callback. After the reload, a non-null value here picks
    /// the drama path over the error dialog, and GoToResult needs it.
    /// </summary>
    CombineInventoryResult resultCombineInventory;

    //画面表示モード
    public enum ViewMode 
    {
        /// ベース所持カード、自分、上部タイトル「強化したいモンスターを ①スキルを上げる場合には スキルを継承させたいモンスターを」
        CardList,
        /// ベース所持カード、自分、上部タイトル
        CardList02,

        /// マテリアル所持カード、実行、上部タイトル「合成素材のモンスターを ①スキルを上げる場合には スキル元になるモンスターを。 ★がたくさんついているほど強化しやすく、★からも能力が上乗せされます。」
        MaterialList,
        /// マテリアル所持カード、実行、上部タイトル「合成素材のモンスターを ①スキルを上げる場合には スキル元になるモンスターを。 ★がたくさんついているほど強化しやすく、★からも能力が上乗せされます。」
        MaterialList02,

        /// 強化実行画面、カードリスト
        StrengtheningExequte,
        /// ドラマ中、カードリスト
        StrengtheningDrama,
        /// リザルト画面、なし
        StrengtheningResult,
        /// カード情報、カードリスト
        NormalCardDetail,
    }

    /// <summary>
    /// List mode to return to from the card detail. The list and execution cases of SetViewMode
    /// record themselves here and NormalCardDetail does not, so DetailBack lands on the screen the
    /// detail was opened from.
    /// </summary>
    ViewMode CardDetailOn;
    /// <summary>
    /// Mode that SelectBaseUnit switches to after a base is chosen: MaterialList from CardList, or
    /// StrengtheningExequte when the base is re-chosen from CardList02.
    /// </summary>
    ViewMode CardListNextMode = ViewMode.MaterialList;

    //--------------------
    // リスト用のインスタンスたち.
    //--------------------
    /// 強化下部メニュー
    MonsterStrengtheningList strengtheningList;

    /// 上部メニュー
    MonsterStrengtheningListTopMenu strengtheningListTopMenu;

    /// 下部メニュー
    MonsterStrengtheningListBottomMenu strengtheningListBottomMenu;

    /// 強化結果.
    MonsterStrengtheningResult strengtheningResult;

    /// 強化ドラマ.
    MonsterStrengtheningDrama strengtheningDrama;

    /// 強化実行
    MonsterStrengtheningExecution strengtheningExecution;

    // ソートダイアログ.
    TrnMonsterSortDialog sortDialog;
    // フィルタダイアログ.
    TrnMonsterFilterDialog filterDialog;

    /// <summary>
    /// Unity Object's bool conversion is false for null or destroyed objects, so each readiness
    /// property is true only once every prefab it names has been received.
    /// </summary>
    protected bool IsReadySortDialogPrefab
    {
        get { return (prefabDialogWindow && prefabSortScroll && prefabSortButton); }
    }

    protected bool IsReadyFilterDialogPrefab
    {
        get { return (prefabDialogWindow && prefabFilterScroll && prefabFilterToggle); }
    }

    protected bool IsReadyDetailPrefab
    {
        get { return (prefabNormalCardDetail && prefabCardUp); }
    }

    protected bool IsReadyResultPrefab
    {
        // prefabSkillName, prefabLevelUp and prefabSkillUp are passed to the result
        // view but are not part of this check, so the list can start while they are still null.
        get { return (prefabExecution01 && prefabExecution02 && prefabExecution03 && prefabRebirth && prefabStrengtheningResult && prefabLevelUpMessage && prefabGreatMessage && prefabSuccessMessage); }
    }

    //----------------------------------------
    // 各プレハブの一時保存.
    //----------------------------------------
    /// 強化実行プレハブ.
    /// GameObject gameObject.
    Object prefabStrengtheningExecution;

    /// 強化下部メニュープレハブ.
    /// GameObject gameObject.
    Object prefabSelectWindow;

    /// 強化ドラマプレハブ.
    /// GameObject gameObject.
    Object prefabDrama;

    /// 強化結果プレハブ.
    /// GameObject gameObject.
    Object prefabStrengtheningResult;
    Object prefabLevelUpMessage;
    Object prefabGreatMessage;
    Object prefabSuccessMessage;
    Object prefabRebirth;

    Object prefabExecution01;
    Object prefabExecution02;
    Object prefabExecution03;

    // 基底クラスからの追加登録で問題が出てビルドできないので、クラスを用意する.
    LLState_Lobby_MonsterKyouka lobbyclass;

    protected bool IsReadyExecutionPregab
    {
        get { return (prefabStrengtheningExecution); }
    }

    /// <summary>
    /// prefabCardSelect is the mark prefab given to CreateSelectMark, so the list cannot start until
    /// it is set too.
    /// </summary>
    protected bool IsReadyListPrefab
    {
        get { return (prefabListView && prefabSelectWindow && prefabCard && prefabCardSelect); }
    }

    /// <summary>
    /// Stores the top menu and wires its back button to OnBackButton and its sort and filter
    /// buttons to the dialog openers. SetViewMode later rewires the back button for each mode.
    /// </summary>
    public void SetStrengtheningListTopMenu(MonsterStrengtheningListTopMenu menu)
    {
        strengtheningListTopMenu = menu;
        strengtheningListTopMenu.SetBackButtonMethod(gameObject, "OnBackButton");
        if (strengtheningListTopMenu != null)
        {
            strengtheningListTopMenu.SetSortAndFilterDialogMethod(OpenSortDialog, OpenFilterDialog);
        }
    }

    //元になるカードの選択
    public void SelectBaseUnit(MonsterJoin mj)
    {
        // The base goes to the execution view before the switch, so the next screen already holds
        // it.
        strengtheningExecution.SetBaseUnitData(mj);
        // CardListNextMode picks the target: material selection on the first pass, or straight
        // back to the execution screen when the base was re-chosen via CardList02.
        SetViewMode(CardListNextMode);
    }

    //素材カードの決定
    public void SelectMaterialUnit(MonsterJoin[] mjs)
    {
        // The materials go to the execution view first, then the screen moves to the execution
        // confirmation.
        strengtheningExecution.SetMaterialUnitData(mjs);
        SetViewMode(ViewMode.StrengtheningExequte);
    }

    /// <summary>
    /// 合成命令送信.
    /// </summary>
    /// <param name="base_id">Base_identifier.</param>
    /// <param name="material_ids">Material_ids.</param>
    public void ReqCombineInventory( int base_id, int [] material_ids )
    {
        // Requests that arrive while a combine or reload is pending, or before the list is built,
        // are dropped, so a second tap sends nothing.
        if (step != StrengtheningStep.Running)
        {
            return;
        }

        if (ljCombineInventory != null)
        {
            // Only one request component is kept, so the old one is removed before a new one is
            // added.
            Destroy(ljCombineInventory);
        }

        if (strengtheningDrama != null)
        {
            // The drama gets the base and material ids before the request goes out, so it is ready
            // to play when the reload finishes.
            strengtheningDrama.SetMonster(base_id, material_ids);
        }

        ljCombineInventory = gameObject.AddComponent<LoadJsons_CombineInventory>();
        // OnCombineInventoryResult runs when the request completes and moves the step on to
        // WaitGetInventoryList.
        ljCombineInventory.onFinish = OnCombineInventoryResult;
        ljCombineInventory.base_id = base_id;
        // The ids are copied into the component's own list; AddRange throws if material_ids is
        // null.
        ljCombineInventory.material_ids.Clear();
        ljCombineInventory.material_ids.AddRange(material_ids);

        CommunicationDialog();

        // updateControll has no case for WaitCombineInventory, so the step leaves it only through
        // the OnCombineInventoryResult callback.
        step = StrengtheningStep.WaitCombineInventory;
    }

    //--------------------
    // Obtain prefab from tag.
    //--------------------
    /// Attatches the strengtheningexecution prefab.
    /// 
    /// Object is Instantiate and gameObject.
    private void Attatch_StrengtheningExecutionPrefab(VALVORIASendMessageTelegram arg)
    {
        // Each Attatch_ method stores a template from the telegram. InitList instantiates it
        // later, and the IsReady properties test these fields.
        prefabStrengtheningExecution = arg.gameObject;
    }

    /// Attatches the selectwindow prefab.
    /// 
    /// Object is Instantiate and gameObject.
    private void Attatch_SelectWindowPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSelectWindow = arg.gameObject;
    }

    /// Attatches the strengtheningdrama prefab.
    /// 
    /// Object is Instantiate and gameObject.
    private void Attatch_StrengtheningDramaPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabDrama = arg.gameObject;
    }

    /// Attatch the strengtheningresult prefab.
    /// 
    /// Object is Instantiate and gameObject.
    private void Attatch_StrengtheningResultPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabStrengtheningResult = arg.gameObject;
    }

    /// Attatch the levelUpMessage prefab.
    /// 
    /// Object is Instantiate and gameObject.
    private void Attatch_LevelUpMessagePrefab(VALVORIASendMessageTelegram arg)
    {
        prefabLevelUpMessage = arg.gameObject;
    }

    /// Attatch the greatMessage prefab.
    /// 
    /// Object is Instantiate and gameObject.
    private void Attatch_GreatMessagePrefab(VALVORIASendMessageTelegram arg)
    {
        prefabGreatMessage = arg.gameObject;
    }

    /// Attatch the successMessage prefab.
    /// 
    /// Object is Instantiate and gameObject.
    private void Attatch_SuccessMessagePrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSuccessMessage = arg.gameObject;
    }

    /// <summary>
    /// Attatches the strengthening rebirth prefab.
    /// </summary>
    /// <param name="arg">Argument.</param>
    private void Attach_StrengtheningRebirthPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabRebirth = arg.gameObject;
    }

    /// <summary>
    /// Attatches the execution01 prefab.
    /// </summary>
    /// <param name="arg">Argument.</param>
    private void Attatch_Execution01Prefab(VALVORIASendMessageTelegram arg)
    {
        prefabExecution01 = arg.gameObject;
    }

    /// <summary>
    /// Attatches the execution02 prefab.
    /// </summary>
    /// <param name="arg">Argument.</param>
    private void Attatch_Execution02Prefab(VALVORIASendMessageTelegram arg)
    {
        prefabExecution02 = arg.gameObject;
    }

    /// <summary>
    /// Attatches the execution03 prefab.
    /// </summary>
    /// <param name="arg">Argument.</param>
    private void Attatch_Execution03Prefab(VALVORIASendMessageTelegram arg)
    {
        prefabExecution03 = arg.gameObject;
    }

    /// <summary>
    /// List instance generation.
    /// </summary>
    private void InitList()
    {
        //--------------------
        // Instance coming out.
        //--------------------
        var obj = Instantiate(prefabListView) as GameObject;
        // The list view is attached to transform.parent, while the other views are attached to
        // this object.
        SetParent(obj, transform.parent);
        strengtheningList = obj.AddComponent<MonsterStrengtheningList>();
        obj = Instantiate(prefabSelectWindow) as GameObject;
        SetParent(obj, gameObject);
        // The bottom menu must exist before SetReceiver, which hands the list both this controller
        // and that menu.
        strengtheningListBottomMenu = obj.AddComponent<MonsterStrengtheningListBottomMenu>();
        strengtheningList.SetReceiver(this, strengtheningListBottomMenu);
        strengtheningListBottomMenu.SetView(false);
        // The cards are created by CreateList before CreateSelectMark adds the selection mark
        // built from prefabCardSelect.
        strengtheningList.CreateList(prefabCard,TrnMonsterListBase.ScrollArea.Normal);
        strengtheningList.CreateSelectMark(prefabCardSelect);

        obj = Instantiate(prefabStrengtheningExecution) as GameObject;
        SetParent(obj, transform);
        strengtheningExecution = obj.AddComponent<MonsterStrengtheningExecution>();
        strengtheningExecution.SetView(false);
        strengtheningExecution.SetReceiver(this);
        // The back button is wired by method name, so renaming GoToMaterialList would silently
        // break it.
        strengtheningExecution.SetBackButtonMethod(gameObject, "GoToMaterialList");

        obj = Instantiate(prefabDrama) as GameObject;
        SetParent(obj, transform);
        strengtheningDrama = obj.AddComponent<MonsterStrengtheningDrama>();
        strengtheningDrama.SetView(false);
        strengtheningDrama.SetReceiver(this);

        obj = Instantiate(prefabStrengtheningResult) as GameObject;
        SetParent(obj, transform);
        strengtheningResult = obj.AddComponent<MonsterStrengtheningResult>();
        strengtheningResult.SetView(false);
        strengtheningResult.SetReceiver(this);
        // All message prefabs are handed to the result view in one call while it is still hidden.
        strengtheningResult.CreateMessageObject(prefabLevelUpMessage,prefabGreatMessage,prefabSuccessMessage,prefabRebirth, prefabSkillName, prefabLevelUp, prefabSkillUp);

        obj = Instantiate(prefabNormalCardDetail) as GameObject;
        SetParent(obj, transform);
        normalCardDetail = obj.AddComponent<NormalCardDetail>();
        normalCardDetail.SetView(false);
        // This back target is only a default; each SetViewMode case that shows a list sets it
        // again.
        normalCardDetail.SetBackButtonMethod(gameObject, "GoToCardList");

        obj = Instantiate(prefabCardUp) as GameObject;
        SetParent(obj, transform);
        cardUpWindow = obj.AddComponent<CardUpWindow>();
        cardUpWindow.SetView(false);
        // The card-up window belongs to the detail view, and DetailBack closes it before it lets
        // the detail be left.
        normalCardDetail.SetCardUpWindow(cardUpWindow);

		obj = Instantiate(prefabExecution01) as GameObject;
		SetParent(obj, transform);
		execution1 = obj.AddComponent<Execution>();
        // All three execution views are created hidden, in the same order as their prefabs.
        execution1.SetView(false);

		obj = Instantiate(prefabExecution02) as GameObject;
		SetParent(obj, transform);
		execution2 = obj.AddComponent<Execution>();
        execution2.SetView(false);

		obj = Instantiate(prefabExecution03) as GameObject;
		SetParent(obj, transform);
		execution3 = obj.AddComponent<Execution>();
        execution3.SetView(false);

        // The sort and filter dialogs both use the shared dialog window prefab;
        // IsReadySortDialogPrefab and IsReadyFilterDialogPrefab are among the conditions
        // checked before InitList runs.
        sortDialog = TrnMonsterSortDialog.CreateDialog(prefabDialogWindow, prefabSortScroll, prefabSortButton, TrnMonsterListBase.SortButtonText);
        // Both dialogs are built from the same dialog window prefab, each with its own scroll and
        // item prefab and label text.
        filterDialog = TrnMonsterFilterDialog.CreateDialog(prefabDialogWindow, prefabFilterScroll, prefabFilterToggle, TrnMonsterListBase.FilterToggleText);

        //--------------------
        // 親子付け.
        //--------------------
        SetParent(sortDialog.gameObject, transform);
        // Parenting happens after creation, because CreateDialog builds the objects itself.
        SetParent(filterDialog.gameObject, transform);
    }

    /// <summary>
    /// 表示モードの変更、各モードの表示、非表示の切り替え処理を行う
    /// </summary>
    /// <param name="mode">Mode.</param>
    private void SetViewMode(ViewMode mode)
    {
        // Clearing first means that modes which set no back handler, such as drama and result,
        // leave the back key without effect.
        onBackKeyMethod = null;

        if (_list_title == null)
        {
            // Loaded only once. The split message needs an entry for each StrengtheningListType
            // index used below, or the title lookups would throw.
            _list_title = Messages.get(LocationEntityBase<Lobby_Monster>.getInstance().transform, "Monster.StrengtheningListTitle").Split(',');
        }

        switch (mode)
        {
            // A mode without its own case leaves every view as it was, although the back handler
            // has already been cleared.
            default:
            break;

            case ViewMode.CardList:
                // A base picked from this list leads on to material selection.
                CardListNextMode = ViewMode.MaterialList;
                CardDetailOn = mode;
                if (strengtheningExecution != null)
                {
                    strengtheningExecution.SetView(false);
                }
                if (strengtheningList != null)
                {
                    strengtheningList.SetView(true);
                    // Base selection resets the list's multi-select; the MaterialList cases below
                    // do not.
                    strengtheningList.ResetMultiSelect();
                    strengtheningList.SetSelectMode(MonsterStrengtheningList.SelectMode.BaseSelect, prefabCard);
                }		
                if (strengtheningListTopMenu != null)
                {
                    strengtheningListTopMenu.SetView(true);
                    // Back goes to OnBackButton, which leaves the strengthening screen while the
                    // list is in BaseSelect mode.
                    strengtheningListTopMenu.SetBackButtonMethod(gameObject, "OnBackButton");
                    if (_list_title != null)
                    {
                        strengtheningListTopMenu.SetTitle(_list_title[(int)StrengtheningListType.BaseMonsterSelect]);
                    }
                }
                if (strengtheningListBottomMenu != null)
                {
                    strengtheningListBottomMenu.SetView(false);
                }
                if (normalCardDetail != null)
                {
                    normalCardDetail.SetView(false);
                    normalCardDetail.SetBackButtonMethod(gameObject, "GoToCardList");
                }
                if (strengtheningResult != null)
                {
                    strengtheningResult.SetView(false);
                }

                onBackKeyMethod = "OnBackButton";
            break;

            case ViewMode.CardList02:
                // CardList02 is the path for re-choosing the base from the execution screen: the
                // next mode and the back target both point back there.
                CardListNextMode = ViewMode.StrengtheningExequte;
                CardDetailOn = mode;
                if (strengtheningExecution != null)
                {
                    strengtheningExecution.SetView(false);
                }
                if (strengtheningList != null)
                {
                    strengtheningList.SetView(true);
                    strengtheningList.ResetMultiSelect();
                    strengtheningList.SetSelectMode(MonsterStrengtheningList.SelectMode.BaseSelect, prefabCard);
                }
                if (strengtheningListTopMenu != null)
                {
                    strengtheningListTopMenu.SetView(true);
                    strengtheningListTopMenu.SetBackButtonMethod(gameObject, "GoToStrengtheningExequte");
                    if (_list_title != null)
                    {
                        strengtheningListTopMenu.SetTitle(_list_title[(int)StrengtheningListType.BaseMonsterSelect]);
                    }
                }
                if (strengtheningListBottomMenu != null)
                {
                    strengtheningListBottomMenu.SetView(false);
                }
                if (normalCardDetail != null)
                {
                    normalCardDetail.SetView(false);
                    normalCardDetail.SetBackButtonMethod(gameObject, "GoToCardList");
                }
                if (strengtheningResult != null)
                {
                    strengtheningResult.SetView(false);
                }

                onBackKeyMethod = "GoToStrengtheningExequte";
            break;

            case ViewMode.MaterialList:
                // From material selection, any choice leads to the execution screen.
                CardListNextMode = ViewMode.StrengtheningExequte;
                CardDetailOn = mode;
                if (strengtheningExecution != null)
                {
                    strengtheningExecution.SetView(false);
                }

                if (strengtheningList != null)
                {
                    strengtheningList.SetView(true);
                    // Unlike the base-selection cases, no ResetMultiSelect call is made here.
                    strengtheningList.SetSelectMode(MonsterStrengtheningList.SelectMode.MaterialSelect, prefabCard);
                }
                if (strengtheningListTopMenu != null)
                {
                    strengtheningListTopMenu.SetView(true);
                    strengtheningListTopMenu.SetBackButtonMethod(gameObject, "OnBackButton");
                    if (_list_title != null)
                    {
                        strengtheningListTopMenu.SetTitle(_list_title[(int)StrengtheningListType.MaterialMonsterSelect]);
                    }
                }
                if (strengtheningListBottomMenu != null)
                {
                    strengtheningListBottomMenu.SetView(true);
                }
                if( normalCardDetail!= null )
                {
                    normalCardDetail.SetView( false );
                    // A detail opened from material selection returns to MaterialList.
                    normalCardDetail.SetBackButtonMethod(gameObject, "GoToMaterialList");
                }
                if( strengtheningResult != null )
                {
                    strengtheningResult.SetView( false );
                }

                // OnBackButton sees the MaterialSelect list mode and returns to CardList.
                onBackKeyMethod = "OnBackButton";
            break;

            case ViewMode.MaterialList02:
                CardListNextMode = ViewMode.StrengtheningExequte;
                CardDetailOn = mode;
                if (strengtheningExecution != null)
                {
                    strengtheningExecution.SetView(false);
                }

                if (strengtheningList != null)
                {
                    strengtheningList.SetView(true);
                    strengtheningList.SetSelectMode(MonsterStrengtheningList.SelectMode.MaterialSelect, prefabCard);
                }
                if (strengtheningListTopMenu != null)
                {
                    strengtheningListTopMenu.SetView(true);
                    // MaterialList02 differs from MaterialList only in sending back to the
                    // execution screen instead of to OnBackButton.
                    strengtheningListTopMenu.SetBackButtonMethod(gameObject, "GoToStrengtheningExequte");
                    if (_list_title != null)
                    {
                        strengtheningListTopMenu.SetTitle(_list_title[(int)StrengtheningListType.MaterialMonsterSelect]);
                    }
                }
                if (strengtheningListBottomMenu != null)
                {
                    strengtheningListBottomMenu.SetView(true);
                }
                if( normalCardDetail!= null )
                {
                    normalCardDetail.SetView( false );
                    normalCardDetail.SetBackButtonMethod(gameObject, "GoToMaterialList");
                }
                if( strengtheningResult != null )
                {
                    strengtheningResult.SetView( false );
                }

                onBackKeyMethod = "GoToStrengtheningExequte";
                break;

            // CardDetailOn and CardListNextMode are left unchanged, so DetailBack can restore the
            // list mode that was active when the detail opened.
            case ViewMode.NormalCardDetail:
                if( strengtheningExecution != null )
                {
                    strengtheningExecution.SetView( false );
                }

                if (strengtheningList != null)
                {
                    // The list is reset before it is hidden, and this case does not restore it;
                    // the mode that DetailBack returns to shows it again.
                    strengtheningList.ResetList();
                    strengtheningList.SetView( false );
                }

                if (strengtheningListTopMenu != null)
                {
                    strengtheningListTopMenu.SetView( false );
                }

                if (strengtheningListBottomMenu != null)
                {
                    strengtheningListBottomMenu.SetView(false);
                }

                if( normalCardDetail!= null )
                {
                    normalCardDetail.SetView( true );
                }

                if( strengtheningResult != null )
                {
                    strengtheningResult.SetView( false );
                }

                // DetailBack first closes the card-up window if it is open, and only otherwise
                // leaves the detail.
                onBackKeyMethod = "DetailBack";
            break;

            case ViewMode.StrengtheningExequte:
                CardDetailOn = mode;
                // On the execution screen the list is reset and hidden, and back returns to
                // material selection.
                CardListNextMode = ViewMode.StrengtheningDrama;
                if (strengtheningExecution != null)
                {
                    strengtheningExecution.SetView(true);
                }

                if (strengtheningList != null)
                {
                    strengtheningList.SetView(false);
                    strengtheningList.ResetMultiSelect();
                    strengtheningList.ResetList();
                }

                if (strengtheningListTopMenu != null)
                {
                    strengtheningListTopMenu.SetView(false);
                }

                if (strengtheningListBottomMenu != null)
                {
                    strengtheningListBottomMenu.SetView(false);
                }

                if( normalCardDetail!= null )
                {
                    normalCardDetail.SetView( false );
                    normalCardDetail.SetBackButtonMethod(gameObject, "GoToStrengtheningExequte");
                }

                if( strengtheningResult != null )
                {
                    strengtheningResult.SetView( false );
                }

                onBackKeyMethod = "GoToMaterialList";
            break;

            // Every view is hidden while the drama plays, and since no back handler is set, the
            // back key is ignored.
            case ViewMode.StrengtheningDrama:
            if( strengtheningExecution != null )
            {
                strengtheningExecution.SetView( false );
            }

            if (strengtheningList != null)
            {
                strengtheningList.SetView(false);
            }

            if (strengtheningListTopMenu != null)
            {
                strengtheningListTopMenu.SetView(false);
            }

            if (strengtheningListBottomMenu != null)
            {
                strengtheningListBottomMenu.SetView(false);
            }

            if( normalCardDetail!= null )
            {
                normalCardDetail.SetView( false );
            }

            if( strengtheningResult != null )
            {
                strengtheningResult.SetView( false );
            }
            break;

            // Only the result view is shown, and the list's selections and contents are reset.
            case ViewMode.StrengtheningResult:
            if( strengtheningExecution != null )
            {
                strengtheningExecution.SetView( false );
            }

            if (strengtheningList != null)
            {
                strengtheningList.SetView(false);
                strengtheningList.ResetMultiSelect();
                strengtheningList.ResetList();
            }

            if (strengtheningListTopMenu != null)
            {
                strengtheningListTopMenu.SetView(false);
            }

            if (strengtheningListBottomMenu != null)
            {
                strengtheningListBottomMenu.SetView(false);
            }

            if( normalCardDetail!= null )
            {
                normalCardDetail.SetView( false );
            }

            if( strengtheningResult != null )
            {
                strengtheningResult.SetView( true );
            }
            break;
        }
    }

    /// <summary>
    /// The GoTo methods are targets of string-based back-button and back-key calls, so their names
    /// must match those strings.
    /// </summary>
    private void GoToCardList()
    {
        SetViewMode(ViewMode.CardList);
    }

    private void GoToCardList02()
    {
        SetViewMode(ViewMode.CardList02);
    }

    private void GoToMaterialList()
    {
        SetViewMode(ViewMode.MaterialList);
    }

    private void GoToMaterialList02()
    {
        SetViewMode(ViewMode.MaterialList02);
    }

    private void GoToStrengtheningExequte()
    {
        SetViewMode(ViewMode.StrengtheningExequte);
    }

    private void DetailBack()
    {
        // While the card-up window is open, back only closes it; the next back returns to the
        // remembered list mode and shows the footer.
        if( cardUpWindow.gameObject.activeSelf )
        { 
            cardUpWindow.SetView( false );
        }
        else
        {
            SetViewMode( CardDetailOn );
            LobbyFooterController.SetVisibilty(true);
        }
    }

    /// <summary>
    /// A null monster, or one without trn data, never matches.
    /// </summary>
    bool CheckUserInventoryId(MonsterJoin mj, int user_inventory_id)
    {
        if (mj != null && mj.trn != null)
        {
            return (mj.trn.userInventoryId == user_inventory_id);
        }
        return false;
    }

    private void GoToCardDetail(int user_inventory_id)
    {
        // Single throws unless exactly one owned monster has this inventory id.
        var monster = MonsterManager.JoinOfHaving().Single(c => CheckUserInventoryId(c, user_inventory_id));
        SelectUnitDetail(monster);
    }

    private void GoToResult()
    {
        // Does nothing until a combine result has been stored.
        if (resultCombineInventory != null)
        {
            GoToCombineResult(resultCombineInventory);
        }
    }

    /// <summary>
    /// Strengthening (combined result) is displayed.
    /// </summary>
    /// <param name="result">Result.</param>
    private void GoToCombineResult(CombineInventoryResult result)
    {
        SetViewMode(ViewMode.StrengtheningResult);
        LobbyFooterController.SetVisibilty(true);
        // The footer and profile, which were hidden when the drama started, are shown again.
        ParameterUserProfile.SetVisibilty(true);

        // The base is looked up again in the reloaded inventory by result.base_id, and Single
        // throws if it is not found exactly once.
        var monster = MonsterManager.JoinOfHaving().Single(c => CheckUserInventoryId(c, result.base_id));
        strengtheningList.SetBaseUnitData(monster);

        strengtheningExecution.SetBaseUnitData(monster);
        // Passing null drops the material data while the same base stays set on the execution
        // view.
        strengtheningExecution.SetMaterialUnitData(null);
        
        strengtheningResult.SetResultParam(result);
    }

    /// <summary>
    /// Strengthening combination is finishedR.
    /// </summary>
    /// <param name="result">Result.</param>
    private void OnCombineInventoryResult(CombineInventoryResult result)
    {
        // Stores the result and starts MonsterManager.Reload. updateControll then waits for the
        // monster data to finish loading before it shows the drama or an error.
        resultCombineInventory = result;
        MonsterManager.Reload();
        step = StrengtheningStep.WaitGetInventoryList;
    }

    private void CommunicationDialog()
    {

    }

    /// Button pressing process for returning a list screen.
    /// 
    private void OnBackButton()
    {
        // The list's mode decides, not the current ViewMode: in material selection back returns to
        // base selection, and in any other mode Event_Select_Back is sent to this GameObject.
        if (strengtheningList != null)
        {
            switch (strengtheningList.ListMode)
            {
                case MonsterStrengtheningList.SelectMode.BaseSelect:
                default:
                    SendMessage("Event_Select_Back");
                    break;
                case MonsterStrengtheningList.SelectMode.MaterialSelect:
                    GoToCardList();
                    break;
            }
        }
        else
        {
            // Before InitList has created the list, back always leaves through Event_Select_Back.
            SendMessage("Event_Select_Back");
        }
    }

    private void OpenSortDialog()
    {
        // Both dialogs act on the strengthening list and exist only after InitList.
        sortDialog.OpenDialog(strengtheningList);
    }

    private void OpenFilterDialog()
    {
        filterDialog.OpenDialog(strengtheningList);
    }

    //--------------------
    // ステップ ：
    //--------------------
    private void updateTutorialStep()
    {
        // Advances one state per frame. Check waits for the tutorial prefab, taps move through
        // text 01, a page and texts 02 and 03, with waits for the window to close in between, and
        // Wait_03 waits for the tutorial window to become inactive before recording completion.
        switch (tutorial)
        {
            case TutorialStep.Check:
                if (prefabTutorialObject != null)
                {
                    // If the strength flag is already set, the tutorial is skipped and the state
                    // goes straight to End.
                    if (!APEvent_Lobby.tutorial_data.strength)
                    {
                        // チュートリアルで強化に飛んだ.
                        createTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_STRENGTH_01, TutorialWindowController.eTutorialDrawStep.NONE);
                        tutorial = TutorialStep.Text_01;
                    }
                    else
                    {
                        tutorial = TutorialStep.End;
                    }
                }
                break;
            case TutorialStep.Text_01:
                // Each text or page state moves on only after tapTutorialWindow reports a tap.
                if (tapTutorialWindow())
                {
                    SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                    requestCloseTutorialWindow();
                    tutorial = TutorialStep.Wait_01;
                }
                break;
            case TutorialStep.Wait_01:
                if (endOutTutorialWindow())
                {
                    updateTutorialWindow(TutorialWindowController.eTutorialDrawStep.NONE, TutorialWindowController.eTutorialDrawStep.LOBBY_STRENGTH, 0);
                    tutorial = TutorialStep.Page_01;
                }
                break;
            case TutorialStep.Page_01:
                if (tapTutorialWindow())
                {
                    SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                    requestCloseTutorialWindow();
                    tutorial = TutorialStep.Wait_02;
                }
                break;
            case TutorialStep.Wait_02:
                if (endOutTutorialWindow())
                {
                    updateTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_STRENGTH_02, TutorialWindowController.eTutorialDrawStep.NONE, 0);
                    tutorial = TutorialStep.Text_02;
                }
                break;
            case TutorialStep.Text_02:
                if (tapTutorialWindow())
                {
                    // Text_02 replaces its text with Text_03 in place, without closing and
                    // reopening the window.
                    updateTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_STRENGTH_03, TutorialWindowController.eTutorialDrawStep.NONE, 0);
                    tutorial = TutorialStep.Text_03;
                }
                break;
            case TutorialStep.Text_03:
                if (tapTutorialWindow())
                {
                    SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                    requestEndTutorialWindow();
                    tutorial = TutorialStep.Wait_03;
                }
                break;
            case TutorialStep.Wait_03:
                // Completion is recorded and saved only after the tutorial system reports its
                // window inactive.
                if (SystemBase<LobbyTutorialSystem>.Instance != null && SystemBase<LobbyTutorialSystem>.Instance.mIsWindowActive == false)
                {
                    APEvent_Lobby.tutorial_data.strength = true;
                    APEvent_Lobby.SaveSetting_Save();
                    tutorial = TutorialStep.End;
                }
                break;
            case TutorialStep.End:
                break;
        }
    }

    protected override void awakeControll()
    {
        // Starts by waiting for prefabs. The tutorial begins at Check, and the back key is ignored
        // until it reaches End.
        step = StrengtheningStep.WaitPrefabLoad;
        gameObject.AddComponent<APEvent_Lobby_MonsterKyouka>();
        tutorial = TutorialStep.Check;
    }

    protected override void startControll()
    {
    }
    
    protected override void updateControll()
    {
        // チュートリアルの更新.
        updateTutorialStep();

        //--------------------
        // Preparation of various pregypes is complete Start List Display.
        //--------------------
        switch (step)
        {
            case StrengtheningStep.WaitPrefabLoad:
            // All five readiness checks must pass before the views are built.
            if (IsReadyListPrefab && IsReadyDetailPrefab && IsReadyResultPrefab && IsReadySortDialogPrefab && IsReadyFilterDialogPrefab)
            {
                step = StrengtheningStep.ListInit;
            }
            break;

            case StrengtheningStep.ListInit:
            // The lobby state object is fetched every frame here, and its startMenu flag acts as a
            // one-shot request that is cleared once handled.
            lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterKyouka>();
            if (lobbyclass.startMenu)
            {
                // InitList runs once, because the step then moves to Running and no code sets
                // ListInit again.
                InitList();
                SetViewMode(ViewMode.CardList);
                step = StrengtheningStep.Running;
                lobbyclass.startMenu = false;
            }
            break;

            case StrengtheningStep.WaitGetInventoryList:
            // Waits for the reloaded monster data; the loading dialog is closed here and the list
            // and count label are refreshed.
            if (ILoadJsonUserDefault<JsonData_TrnMonster>.GetInstance().isLoaded())
            {
                step = StrengtheningStep.Running;
                DialogController.setActive(false);
                if (strengtheningList != null)
                {
                    strengtheningList.ResetList();
                }
                if (strengtheningListTopMenu != null)
                {
                    strengtheningListTopMenu.UpdateNumLabel();
                }
                // A stored result plus an existing drama means success: the footer and profile are
                // hidden and the drama plays.
                if (strengtheningDrama != null && resultCombineInventory != null)
                {
                    SetViewMode(ViewMode.StrengtheningDrama);
                    LobbyFooterController.SetVisibilty(false);
                    ParameterUserProfile.SetVisibilty(false);
                    strengtheningDrama.Play();
                }
                else
                {
                    string[] message = null;

                    // Without a result, the response code picks the message: 201019 selects the
                    // ConbineResultLevelMax text and any other code the generic error text.
                    var result_code = ILoadJsonUserDefault<JsonData_CombineInventoryResult>.GetInstance().response_container.result_code;
                    if (result_code == 201019)
                    {
                        // 201019 エラー.
                        message = Messages.get(transform, "MonsterStrengthening.ConbineResultLevelMax").Split(',');
                    }
                    else
                    {
                        message = Messages.get(transform, "MonsterStrengthening.ConbineResultError").Split(',');
                    }

                    if (message != null)
                    {
                        Debug.Log("message{0} Length={1}", message[0], message.Length);
                        // Split on commas: parts [0] and [1] become the dialog texts and [2] the
                        // button label, so the message needs at least three parts.
                        var button_param = new System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize>()
                        {
                            {DialogController.selector.submit,new DialogController.Customize(){text = message[2],action = () => 
                                {
                                    // Pressing the button returns to base selection, sets Running
                                    // and closes the dialog.
                                    SetViewMode(ViewMode.CardList);
                                    step = StrengtheningStep.Running;

                                    DialogController.setActive(false);
                                }
                                }}
                        };

                        DialogController.setActive(new string[]{ message[0], message[1] }, button_param);
                    }
                    else
                    {
                        //エラーメッセージが取得できなかった場合はとりあえずダイアログ閉じて一覧の状態に戻す
                        DialogController.setActive(false);
                        SetViewMode(ViewMode.CardList);
                        step = StrengtheningStep.Running;
                    }   
                }
            }
            break;

            case StrengtheningStep.Running:
            // While Running, a fresh start request from the lobby returns to base selection,
            // clears the filter flag, and refreshes the list and its count label.
            lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterKyouka>();
            if (lobbyclass.startMenu)
            {
                SetViewMode(ViewMode.CardList);
                if (strengtheningList != null)
                {
                    strengtheningList.ResetFilterFlag();
                    strengtheningList.UpdateList(prefabCard);
                }
                if (strengtheningListTopMenu != null)
                {
                    strengtheningListTopMenu.UpdateNumLabel();
                }
                lobbyclass.startMenu = false;
            }
            break;
        }

        // Android has back key proecss. 
        if (lobbyclass != null)
        {
            if (lobbyclass.onBackKey)
            {
                // The flag is cleared on every press, even during the tutorial, so presses made
                // while the tutorial runs are dropped.
                lobbyclass.onBackKey = false;

                if (tutorial != TutorialStep.End) 
                {
                    return;
                }

                // An open sort dialog, then an open filter dialog, is closed first. Otherwise the
                // current mode's handler runs, unless the execution view's limit-break check is
                // showing.
                if (TrnMonsterSortDialog.IsActiveDialog)
                {
                    sortDialog.onCloseButton();
                }
                else if (TrnMonsterFilterDialog.IsActiveDialog)
                {
                    filterDialog.onCloseButton();
                }
                else if (onBackKeyMethod != null && MonsterStrengtheningExecution.view_limitbreakcheck == false)
                {
                    SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
                    SendMessage(onBackKeyMethod);
                }
            }
        }
    }

    protected override void destroyControll()
    {
    }

    // 下部メニューのボタンが押されたときのWindow開放関数.
    protected override void SetDetailView(DetailMode mode)
    {
        // Only DetailMode.Normal opens a view; any other mode does nothing.
        switch (mode)
        {
            case DetailMode.Normal:
            SetViewMode(ViewMode.NormalCardDetail);
            break;
        }
    }
}
