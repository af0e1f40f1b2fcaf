/*
 * Drives a monster team-building screen from a per-frame step machine in updateControll. The
 * machine waits until every prefab has been attached by message, builds the list, detail, sort,
 * filter and random dialogs once, then loads all decks from the settings store and sits in
 * Running. While in Running, UI callbacks queue server requests for setting a deck, resetting a
 * deck or choosing the main deck. Each request step adds a LoadJsons component and parks in a Wait
 * step until that component's onFinish callback returns the machine to Running. The
 * request-starting methods return early unless step is Running. listDeck, nowDeckIndex and
 * mainDeckIndex are shared by paging, the edit requests and the enable state of the reset and
 * main-team buttons, while SetViewMode decides which panels show and which method the back key
 * reaches through SendMessage.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

/// <summary>
/// Adds the team menu, card list and detail screens to the MonsterMenuRoot lifecycle, whose
/// awakeControll, updateControll and SetDetailView hooks it overrides.
/// </summary>
public class MonsterHensei : MonsterMenuRoot
{
    /// <summary>
    /// Order of the screen's life: prefab wait, one-time UI build, deck load, then Running with
    /// Req/Wait pairs for each server call. The Wait steps have no case in updateControll, so they
    /// idle until an onFinish callback sets Running.
    /// </summary>
    public enum HenseiStep
    {
        WaitPrefabLoad,
        ListInit,
        ReqGetDeckData,
        WaitGetDeckData,
        Running,
        ReqSetDeckData,
        WaitSetDeckData,
        ReqResetDeckData,
        WaitResetDeckData,
        ReqSetMainDeck,
        WaitSetMainDeck,
    }

    /// <summary>
    /// Which panel set is visible; all but NormalCardDetail are also stored in CardDetailOn as the
    /// place to return to from the detail view.
    /// </summary>
    public enum ViewMode
    {
        HenseiMenu,
        CardList,
        OrganizedTogether,
        NormalCardDetail,
    }

    /// <summary>
    /// Menu slot last tapped or long-pressed; SetSelectUnit writes the chosen monster into it, and
    /// updateCardIconSub passes its monster to the cost check.
    /// </summary>
    private MonsterHenseiMenuCard currentMHMC;
    private HenseiStep step;
    private LoadJsons_SetDeckData ljSetDeckData;
    private LoadJsons_SetMainDeck ljSetMainDeck;
    private MonsterHenseiMenu henseiMenu;
    private MonsterHenseiList henseiList;
    private MonsterHenseiListTopMenu henseiListTopMenu;
    private MonsterHenseiListBottomMenu henseiListBottomMenu;
    private TrnMonsterSortDialog sortDialog;
    private TrnMonsterFilterDialog filterDialog;
    private MonsterHenseiRandomDialog randomDialog;
    private List<MonsterJoin> nowDeck;
    /// <summary>
    /// Zero-based page into listDeck; the page label shows it plus one.
    /// </summary>
    private int nowDeckIndex;
    /// <summary>
    /// Index of the main deck in listDeck, or -1 when the profile's mainDeckId matches no deck, in
    /// which case every page counts as not main.
    /// </summary>
    private int mainDeckIndex;
    /// <summary>
    /// Mode to restore when leaving the detail view; it holds the menu, list or multi-select mode
    /// that was active before the detail opened.
    /// </summary>
    private ViewMode CardDetailOn;
    /// <summary>
    /// Method name sent by SendMessage when the back key is pressed and no dialog is open; null
    /// means the back key does nothing further.
    /// </summary>
    private string onBackKeyMethod;
    /// <summary>
    /// Lobby state whose requestGetDeck flag triggers a deck reload and whose onBackKey flag
    /// carries back-key presses into updateControll.
    /// </summary>
    private LLState_Lobby_MonsterHensei lobbyclass;
    private UnityEngine.Object prefabSelectWindow;
    private UnityEngine.Object prefabListButton;
    private UnityEngine.Object prefabRandomDialog;
    /// <summary>
    /// Every deck loaded by SetDeckData, in the order the settings store returns them; slot ids
    /// live in each deck's deckDataList.
    /// </summary>
    private List<DeckData> listDeck = new List<DeckData>();

    /// <summary>
    /// Unity objects convert to false when unassigned or destroyed, so each property is true only
    /// after all its prefabs have arrived.
    /// </summary>
    protected bool IsReadySortDialogPrefab { get { return prefabDialogWindow && prefabSortScroll && prefabSortButton; } }
    protected bool IsReadyFilterDialogPrefab { get { return prefabDialogWindow && prefabFilterScroll && prefabFilterToggle; } }
    protected bool IsReadyDetailPrefab { get { return prefabNormalCardDetail && prefabCardUp; } }
    /// <summary>
    /// Three of these six prefabs come from this class's own Attach messages, and the rest come
    /// from fields this class uses but does not declare.
    /// </summary>
    protected bool IsReadyListPrefab { get { return prefabListView && prefabListButton && prefabSelectWindow && prefabCard && prefabCardSelect && prefabRandomDialog; } }

    /// <summary>
    /// チーム編成メニューをカード選択から呼び出す為に使用する。
    /// </summary>
    /// <param name="menu">編成メニュー</param>
    public void SetHenseiMenu(MonsterHenseiMenu menu) { henseiMenu = menu; }

    /// <summary>
    /// モンスをセットする。
    /// </summary>
    public void SetSelectUnit(MonsterJoin mj)
    {

        // The slot is updated only when a menu card started the selection; the menu is then
        // checked and either saves the team or disables the main-team button.
        if (currentMHMC != null) { currentMHMC.SetCardInfo(mj, henseiMenu.GetHenseiMenuCard()); }
        if (henseiMenu.IsValidMembers()) { henseiMenu.SendReqSetDeckData(); }
        else { henseiMenu.SetMainTeamButtonActive(false); }
        SetViewMode(ViewMode.HenseiMenu);
    }

    /// <summary>
    /// Fills all nine slots from one array, leader first at index 0 and subs at 1 to 8, so mjs
    /// needs at least nine entries.
    /// </summary>
    public void SetSelectUnit(MonsterJoin[] mjs)
    {
        henseiMenu.SetLearderCard(mjs[0]);
        henseiMenu.SetSub01Card(mjs[1]);
        henseiMenu.SetSub02Card(mjs[2]);
        henseiMenu.SetSub03Card(mjs[3]);
        henseiMenu.SetSub04Card(mjs[4]);
        henseiMenu.SetSub05Card(mjs[5]);
        henseiMenu.SetSub06Card(mjs[6]);
        henseiMenu.SetSub07Card(mjs[7]);
        henseiMenu.SetSub08Card(mjs[8]);

        if (henseiMenu.IsValidMembers()) { henseiMenu.SendReqSetDeckData(); }
        else { henseiMenu.SetMainTeamButtonActive(false); }
        SetViewMode(ViewMode.HenseiMenu);
    }

    /// <summary>
    /// The coroutine needs both the menu and the list, so calls made before InitList do nothing.
    /// </summary>
    public void updateCardIcon()
    {
        if (henseiMenu != null && henseiList != null)
        {
            StartCoroutine(updateCardIconSub());
        }
    }

	/// <summary>
	/// 呼び出し一発目 UI設定の為だけに用意されたMessageで、ここで初期化を吸い上げておく。
	/// </summary>
	/// <param name="arg"></param>
	private void Attatch_SelectWindowPrefab(VALVORIASendMessageTelegram arg){ prefabSelectWindow = arg.gameObject; }
	/// <summary>
	/// Like the message above, these store prefabs that IsReadyListPrefab waits for before the
	/// WaitPrefabLoad step can move on.
	/// </summary>
	private void Attach_ListButtonPrefab(VALVORIASendMessageTelegram arg){ prefabListButton = arg.gameObject; }
	private void Attach_RandomDialogPrefab(VALVORIASendMessageTelegram arg){ prefabRandomDialog = arg.gameObject; }

    /// <summary>
    /// Runs once from the ListInit step and needs every prefab checked in WaitPrefabLoad. It
    /// creates the list, its two menus, the detail and card-up windows and the three dialogs, and
    /// leaves them hidden so that SetViewMode alone decides what shows.
    /// </summary>
    private void InitList()
    {
        // The list view is placed under this object's parent, beside the menu, while the two list
        // menus become children of this object.
        GameObject go = Instantiate(prefabListView) as GameObject;
        UIControllBase.SetParent(go, transform.parent);
        henseiList = go.AddComponent<MonsterHenseiList>();

        go = Instantiate(prefabListButton) as GameObject;
        UIControllBase.SetParent(go, gameObject);
        henseiListTopMenu = go.AddComponent<MonsterHenseiListTopMenu>();
        // The top menu's sort and filter buttons call back into OpenSortDialog and
        // OpenFilterDialog, which act on henseiList.
        henseiListTopMenu.SetSortAndFilterDialogMethod(OpenSortDialog, OpenFilterDialog);

        go = Instantiate(prefabSelectWindow) as GameObject;
        UIControllBase.SetParent(go, gameObject);
        henseiListBottomMenu = go.AddComponent<MonsterHenseiListBottomMenu>();

        henseiList.SetView(false);
        henseiList.SetReceiver(this, henseiListBottomMenu);
        henseiListTopMenu.SetView(false);
        henseiListBottomMenu.SetView(false);

        // SetViewMode sets these two flags again for each list mode, so these values only cover
        // the list's first build.
        henseiList.emptyData = true;
        henseiList.updateNewIcon = false;
        henseiList.CreateList(prefabCard, TrnMonsterListBase.ScrollArea.Normal);
        henseiList.CreateSelectMark(prefabCardSelect);

        // カード詳細の初期化
        go = Instantiate(prefabNormalCardDetail) as GameObject;
        UIControllBase.SetParent(go, transform);
        normalCardDetail = go.AddComponent<NormalCardDetail>();
        normalCardDetail.SetView(false);
        // Back from the detail view is called by method name on this GameObject; SetViewMode later
        // points it at GoToCardList or GoToOrganizedTogether depending on where the detail was
        // opened.
        normalCardDetail.SetBackButtonMethod(gameObject, "GoToHenseiMenu");

        go = Instantiate(prefabCardUp) as GameObject;
        UIControllBase.SetParent(go, transform);
        cardUpWindow = go.AddComponent<CardUpWindow>();
        cardUpWindow.SetView(false);
        // The detail view shares this card-up window, and DetailBack closes the window before it
        // leaves the detail view.
        normalCardDetail.SetCardUpWindow(cardUpWindow);        

        sortDialog = TrnMonsterSortDialog.CreateDialog(prefabDialogWindow, prefabSortScroll, prefabSortButton, TrnMonsterListBase.SortButtonText);
        filterDialog = TrnMonsterFilterDialog.CreateDialog(prefabDialogWindow, prefabFilterScroll, prefabFilterToggle, TrnMonsterListBase.FilterToggleText);
        UIControllBase.SetParent(sortDialog.gameObject, transform);
        UIControllBase.SetParent(filterDialog.gameObject, transform);

        //おまかせだし
        go = Instantiate(prefabRandomDialog) as GameObject;
        randomDialog = go.AddComponent<MonsterHenseiRandomDialog>();
        // The menu receives the random dialog so it can open it, while the back key in
        // updateControll hides it.
        henseiMenu.SetRandomDialog(randomDialog);
        randomDialog.SetView(false);
    }


    /// <summary>
    /// Each of the four cases shows one panel set, hides the rest and sets a back-key method; the
    /// first line clears the old one so a stale name never survives a mode change.
    /// </summary>
    private void SetViewMode(ViewMode mode) {
        onBackKeyMethod = null;
        switch (mode)
        {
            case ViewMode.HenseiMenu:
                // Only this case and the two list cases record the mode, so DetailBack returns to
                // the screen the detail was opened from.
                CardDetailOn = mode;
                if (henseiMenu != null) 
                {
                    henseiMenu.SetView(true);
                    henseiMenu.UpdateTotalValue();
                    henseiMenu.UpdateCardFavorite();
                    // Before decks load, listDeck is empty and no deck list can be passed. For
                    // example, at ListInit nowDeckIndex and mainDeckIndex are both 0 with Count 0,
                    // so the call is SetResetButtonEnable(false, null).
                    if (nowDeckIndex < listDeck.Count) {
                        henseiMenu.SetResetButtonEnable(nowDeckIndex != mainDeckIndex, listDeck[nowDeckIndex].deckDataList);
                    } else {
                        henseiMenu.SetResetButtonEnable(nowDeckIndex != mainDeckIndex, null);
                    }
                    // Picking a new main team only makes sense on a page that is not already the
                    // main deck; with mainDeckIndex -1 every page qualifies.
                    henseiMenu.SetMainTeamButtonEnable(nowDeckIndex != mainDeckIndex);
                }
                if (henseiList != null) { henseiList.SetView(false); henseiList.ResetMultiSelect(); }
                if (henseiListTopMenu != null) { henseiListTopMenu.SetView(false); }
                if (henseiListBottomMenu != null) { henseiListBottomMenu.SetView(false); }
                if (normalCardDetail != null) { normalCardDetail.SetView(false); normalCardDetail.SetBackButtonMethod(gameObject, "GoToHenseiMenu"); }
                onBackKeyMethod = "OnBackButton";
                break;
            case ViewMode.NormalCardDetail:
                if (henseiMenu != null) { henseiMenu.SetView(false); }
                if (henseiList != null) { henseiList.SetView(false); }
                if (henseiListTopMenu != null) { henseiListTopMenu.SetView(false); }
                if (henseiListBottomMenu != null) { henseiListBottomMenu.SetView(false); }
                if (normalCardDetail != null) { normalCardDetail.SetView(true); }
                onBackKeyMethod = "DetailBack";
                break;
            case ViewMode.CardList:
                // Single-select list used to fill the one slot in currentMHMC; updateCardIcon runs
                // after UpdateList so the marks apply to the refreshed cards.
                CardDetailOn = mode;//モンスター入力画面からここを通る
                if (henseiMenu != null) { henseiMenu.SetView(false); }
                if (henseiList != null) {
                    henseiList.emptyData = true;
                    henseiList.updateNewIcon = false;
                    henseiList.SetSelectMode(MonsterHenseiList.SelectMode.OnceSelect);
                    henseiList.UpdateList(prefabCard);
                    henseiList.SetView(true);
                    updateCardIcon();
                    henseiList.ResetMultiSelect();
                }
                if (henseiListTopMenu != null) { henseiListTopMenu.SetView(true); henseiListTopMenu.SetBackButtonMethod(gameObject, "GoToHenseiMenu"); }
                if (henseiListBottomMenu != null) { henseiListBottomMenu.SetView(false); }
                // A detail opened from this list returns to the list rather than to the menu.
                if (normalCardDetail != null) { normalCardDetail.SetView(false); normalCardDetail.SetBackButtonMethod(gameObject, "GoToCardList"); }
                onBackKeyMethod = "GoToHenseiMenu";
                break;
            case ViewMode.OrganizedTogether:
                CardDetailOn = mode;
                if (henseiMenu != null) { henseiMenu.SetView(false); }
                if (henseiList != null) 
                { 

                    // Multi-select list for filling the whole team at once, shown with the bottom
                    // menu that the list reports its picks to.
                    henseiList.emptyData = false;
                    henseiList.updateNewIcon = false;
                    henseiList.SetSelectMode(MonsterHenseiList.SelectMode.MultiSelect);
                    henseiList.UpdateList(prefabCard);
                    henseiList.SetView(true);
                }
                if (henseiListTopMenu != null) { henseiListTopMenu.SetView(true); henseiListTopMenu.SetBackButtonMethod(gameObject, "GoToHenseiMenu"); }
                if (henseiListBottomMenu != null) { henseiListBottomMenu.SetView(true); }
                if (normalCardDetail != null) { normalCardDetail.SetView(false); normalCardDetail.SetBackButtonMethod(gameObject, "GoToOrganizedTogether"); }
                onBackKeyMethod = "GoToHenseiMenu";
                break;
        }
    }

    /// <summary>
    /// Ignored while a load or save is pending, so the slot cannot change under an in-flight
    /// request.
    /// </summary>
    private void OnMenuCardClick(MonsterHenseiMenuCard mhmc)
    {
        if (step != HenseiStep.Running) { return; }
        currentMHMC = mhmc;
        SetViewMode(ViewMode.CardList);
    }

    private void OnMenuCardLongPress(MonsterHenseiMenuCard mhmc)
    {
        Debug.Log("OnMenuCardLongPress");
        if (step != HenseiStep.Running) { return; }
        currentMHMC = mhmc;
        // The long-pressed slot's monster is handed to the base class's SelectUnitDetail, which
        // opens the detail view.
        SelectUnitDetail(mhmc.monsterJoin);
    }

    private void GoToOrganizedTogetherList()
    {
        if (step != HenseiStep.Running) { return; }
        SetViewMode(ViewMode.OrganizedTogether);
    }

    private void OnMenuNextPage()
    {
        // Wraps past the last page: with 3 decks, index 2 becomes 3 and then 0.
        nowDeckIndex++;
        if (listDeck.Count <= nowDeckIndex) { nowDeckIndex = 0; }
        StartCoroutine(setPage());
    }

    private void OnMenuPrevPage()
    {
        // Wraps before the first page: index 0 becomes -1 and then Count - 1, so 2 with 3 decks.
        nowDeckIndex--;
        if (nowDeckIndex < 0) { nowDeckIndex = listDeck.Count - 1; }
        StartCoroutine(setPage());
    }

    private IEnumerator setPage()
    {
        // The coroutine reads nowDeckIndex only after two end-of-frame waits, so the refresh uses
        // whatever the index is at that moment.
        for (int i = 0; i < 2; i++) { yield return new WaitForEndOfFrame(); }
        henseiMenu.SetAllCard(listDeck[nowDeckIndex].deckDataList);
        henseiMenu.SetResetButtonEnable(nowDeckIndex != mainDeckIndex, listDeck[nowDeckIndex].deckDataList);
        henseiMenu.SetMainTeamButtonEnable(nowDeckIndex != mainDeckIndex);
        henseiMenu.UpdateTotalValue();
        // The label is one-based, so index 2 of 3 decks shows page 3 of 3.
        henseiMenu.SetPageNum(nowDeckIndex + 1, listDeck.Count);
    }

    private void GoToHenseiMenu() {
        SetViewMode(ViewMode.HenseiMenu);
    }

	/// <summary>
	/// The first back press only closes an open card-up window; the next one restores CardDetailOn
	/// and shows the lobby footer again.
	/// </summary>
	private void DetailBack()
    {
        if (this.cardUpWindow.gameObject.activeSelf)
        {
            cardUpWindow.SetView(false);
        }
        else
        {
            SetViewMode(CardDetailOn);
            LobbyFooterController.SetVisibilty(true);
        }
    }

    /// <summary>
    /// This only moves the step; updateControll builds the request for the current page on its next
    /// frame.
    /// </summary>
    private void ReqSetNowMainDeck()
    {
        if (step != HenseiStep.Running) { return; }
        step = HenseiStep.ReqSetMainDeck;
    }

    /// <summary>
    /// Compares the nine ids with the current deck and, if any differ, copies all nine into
    /// listDeck before queueing the save. An unchanged team therefore sends nothing, for example a
    /// change in slot 3 alone still copies all nine and sets step to ReqSetDeckData.
    /// </summary>
    private void ReqSetDeckData(int[] uerInventoryIds)
    {
        if (step != HenseiStep.Running) { return; }
        if (1 <= uerInventoryIds.Length)
        {
            bool needUpdate = false;
            if (listDeck[nowDeckIndex].deckDataList[0] != uerInventoryIds[0]) { needUpdate = true; }
            if (listDeck[nowDeckIndex].deckDataList[1] != uerInventoryIds[1]) { needUpdate = true; }
            if (listDeck[nowDeckIndex].deckDataList[2] != uerInventoryIds[2]) { needUpdate = true; }
            if (listDeck[nowDeckIndex].deckDataList[3] != uerInventoryIds[3]) { needUpdate = true; }
            if (listDeck[nowDeckIndex].deckDataList[4] != uerInventoryIds[4]) { needUpdate = true; }
            if (listDeck[nowDeckIndex].deckDataList[5] != uerInventoryIds[5]) { needUpdate = true; }
            if (listDeck[nowDeckIndex].deckDataList[6] != uerInventoryIds[6]) { needUpdate = true; }
            if (listDeck[nowDeckIndex].deckDataList[7] != uerInventoryIds[7]) { needUpdate = true; }
            if (listDeck[nowDeckIndex].deckDataList[8] != uerInventoryIds[8]) { needUpdate = true; }
            if (needUpdate)
            {
                listDeck[nowDeckIndex].deckDataList[0] = uerInventoryIds[0];
                listDeck[nowDeckIndex].deckDataList[1] = uerInventoryIds[1];
                listDeck[nowDeckIndex].deckDataList[2] = uerInventoryIds[2];
                listDeck[nowDeckIndex].deckDataList[3] = uerInventoryIds[3];
                listDeck[nowDeckIndex].deckDataList[4] = uerInventoryIds[4];
                listDeck[nowDeckIndex].deckDataList[5] = uerInventoryIds[5];
                listDeck[nowDeckIndex].deckDataList[6] = uerInventoryIds[6];
                listDeck[nowDeckIndex].deckDataList[7] = uerInventoryIds[7];
                listDeck[nowDeckIndex].deckDataList[8] = uerInventoryIds[8];
                step = HenseiStep.ReqSetDeckData;
            }
        }
    }

    /// <summary>
    /// If any of the nine slots is nonzero, all of them become 0, the reset button is disabled and
    /// the reset request is queued; a deck already all zeros sends nothing.
    /// </summary>
    private void ReqResetDeckData()
    {
        if (step != HenseiStep.Running) { return; }
        bool needUpdate = false;
        if (listDeck[nowDeckIndex].deckDataList[0] != 0) { needUpdate = true; }
        if (listDeck[nowDeckIndex].deckDataList[1] != 0) { needUpdate = true; }
        if (listDeck[nowDeckIndex].deckDataList[2] != 0) { needUpdate = true; }
        if (listDeck[nowDeckIndex].deckDataList[3] != 0) { needUpdate = true; }
        if (listDeck[nowDeckIndex].deckDataList[4] != 0) { needUpdate = true; }
        if (listDeck[nowDeckIndex].deckDataList[5] != 0) { needUpdate = true; }
        if (listDeck[nowDeckIndex].deckDataList[6] != 0) { needUpdate = true; }
        if (listDeck[nowDeckIndex].deckDataList[7] != 0) { needUpdate = true; }
        if (listDeck[nowDeckIndex].deckDataList[8] != 0) { needUpdate = true; }
        if (needUpdate)
        {
            listDeck[nowDeckIndex].deckDataList[0] = 0;
            listDeck[nowDeckIndex].deckDataList[1] = 0;
            listDeck[nowDeckIndex].deckDataList[2] = 0;
            listDeck[nowDeckIndex].deckDataList[3] = 0;
            listDeck[nowDeckIndex].deckDataList[4] = 0;
            listDeck[nowDeckIndex].deckDataList[5] = 0;
            listDeck[nowDeckIndex].deckDataList[6] = 0;
            listDeck[nowDeckIndex].deckDataList[7] = 0;
            listDeck[nowDeckIndex].deckDataList[8] = 0;
            henseiMenu.SetResetButtonEnable(false, null);
            step = HenseiStep.ReqResetDeckData;
        }
    }

    /// <summary>
    /// Replaces listDeck with every deck from the settings store and opens on the main deck's page,
    /// which needs at least one deck in the store. Both buttons start disabled and stay so until
    /// the next page change or SetViewMode, and the step ends in Running.
    /// </summary>
    private void SetDeckData()
    {
        var ownerProfile = ParameterUserProfile.OwnerProfile;
        // Page order follows the order of the store's Values.
        DeckData[] dataList = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll().Values.ToArray();

        listDeck.Clear();
        listDeck.AddRange(dataList);
        if (ownerProfile != null) {
            // FindIndex returns -1 when no deck has the profile's mainDeckId, and no page is then
            // treated as the main deck.
            mainDeckIndex = listDeck.FindIndex(obj => obj.deckId == ownerProfile.mainDeckId);
        } else {
            mainDeckIndex = 0;
        }
        // The screen opens on the main deck's page, or on the first page when there is none.
        nowDeckIndex = mainDeckIndex < 0 ? 0 : mainDeckIndex;

        henseiMenu.SetAllCard(listDeck[nowDeckIndex].deckDataList);
        henseiMenu.SetResetButtonEnable(false, null);
        henseiMenu.SetMainTeamButtonEnable(false);
        henseiMenu.UpdateTotalValue();
        henseiMenu.SetPageNum(nowDeckIndex + 1, listDeck.Count);
        step = HenseiStep.Running;
    }

    /// <summary>
    /// Shared by the set and reset requests; listDeck already holds the new ids, so only the step
    /// changes.
    /// </summary>
    private void OnFinishSetDeckData()
    {
        step = HenseiStep.Running;
    }

    /// <summary>
    /// The current page is now the main deck, so both the reset and main-team buttons are disabled
    /// for it.
    /// </summary>
    private void OnFinishSetMainDeck()
    {
        mainDeckIndex = nowDeckIndex;
        henseiMenu.SetResetButtonEnable(false, null);
        henseiMenu.SetMainTeamButtonEnable(false);
        step = HenseiStep.Running;
    }

    private void OnBackButton()
    {
        // Passes the back event by name to whichever components on this GameObject handle
        // Event_Select_Back.
        SendMessage("Event_Select_Back");
    }

    private void GoToCardList() {
        SetViewMode(ViewMode.CardList);
    }

    private void GoToOrganizedTogether()
    {
        SetViewMode(ViewMode.OrganizedTogether);
    }

    private void OpenSortDialog()
    {
        sortDialog.OpenDialog(henseiList);
    }

    private void OpenFilterDialog()
    {
        filterDialog.OpenDialog(henseiList);
    }

    /// <summary>
    /// Called every frame from updateControll and advances at most one step per call. Check only
    /// starts once a tutorial prefab exists, and goes straight to End if the saved hensei flag is
    /// already set. Otherwise it runs one text window and four pages, each advanced by
    /// tapTutorialWindow, and ends after the lobby tutorial window closes. The back key is ignored
    /// until End.
    /// </summary>
    void updateTutorialStep(){
        switch( tutorial ){
            case TutorialStep.Check:
            {
                if(prefabTutorialObject != null)
                {
                    if(APEvent_Lobby.tutorial_data.hensei == false){
                        createTutorialWindow( TutorialWindowController.eTutorialDrawStep.TEXT_HENSEI_01 , TutorialWindowController.eTutorialDrawStep.NONE );
                        tutorial = TutorialStep.Text_01;
                    }else{
                        tutorial = TutorialStep.End;
                    }
                }
            }break;

            //テキスト入るよ
            case TutorialStep.Text_01:
            {
                // Each tap plays the accept sound before closing the window or moving to the next
                // page.
                if(tapTutorialWindow(0.5f)){
                    SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                    requestCloseTutorialWindow();
                    tutorial = TutorialStep.Wait_01;
                }
            }break;

            case TutorialStep.Wait_01:
            {
                // The first page is shown only after the text window has finished closing.
                if(endOutTutorialWindow()){
                    updateTutorialWindow( TutorialWindowController.eTutorialDrawStep.NONE , TutorialWindowController.eTutorialDrawStep.LOBBY_HENSEI_01 , 0 );
                    tutorial = TutorialStep.Page_01;
                }
            }break;

            case TutorialStep.Page_01:
            {
                if(tapTutorialWindow(0.5f)){
                    SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                    updateTutorialWindow( TutorialWindowController.eTutorialDrawStep.NONE , TutorialWindowController.eTutorialDrawStep.LOBBY_HENSEI_02 , 1 );
                    tutorial = TutorialStep.Page_02;
                }
            }break;

            case TutorialStep.Page_02:
            {
                if(tapTutorialWindow(0.5f)){
                    SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                    updateTutorialWindow( TutorialWindowController.eTutorialDrawStep.NONE , TutorialWindowController.eTutorialDrawStep.LOBBY_HENSEI_03 , 1 );
                    tutorial = TutorialStep.Page_03;
                }
            }break;

            case TutorialStep.Page_03:
            {
                if(tapTutorialWindow(0.5f)){
                    SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                    updateTutorialWindow( TutorialWindowController.eTutorialDrawStep.NONE , TutorialWindowController.eTutorialDrawStep.LOBBY_HENSEI_04 , 1 );
                    tutorial = TutorialStep.Page_04;
                }
            }break;

            case TutorialStep.Page_04:
            {
                if(tapTutorialWindow(0.5f)){
                    SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                    requestEndTutorialWindow();
                    tutorial = TutorialStep.Wait_02;
                }
            }break;

            case TutorialStep.Wait_02:
            {
                // The flag is saved only after the tutorial window is inactive, so leaving during
                // the pages shows the tutorial again next time.
                if(SystemBase<LobbyTutorialSystem>.Instance != null && !SystemBase<LobbyTutorialSystem>.Instance.mIsWindowActive){
                    APEvent_Lobby.tutorial_data.hensei = true;
                    APEvent_Lobby.SaveSetting_Save();
                    tutorial = TutorialStep.End;
                }
            }break;

            case TutorialStep.End:
            {
            }break;

            default :break;

        }//switch

    }

    /// <summary>
    /// Polls once per frame until the list reports that its cards are updated, then marks cards
    /// already on the team, checks cost against the slot's current monster (null when no slot is
    /// set) and marks same-kind cards.
    /// </summary>
    private IEnumerator updateCardIconSub()
    {
        while (henseiList.isUpdateCard() == false)
        {
            yield return new WaitForEndOfFrame();
        }

        henseiList.SetUseCard(henseiMenu.GetSelectUnit());
        henseiList.CheckCardCost(henseiMenu.GetSelectUnit(), currentMHMC != null ? currentMHMC.monsterJoin : null);
        henseiList.SetSameKindCard(henseiMenu.GetSelectUnit());
    }

    //MonsterMenuRootで呼ばれているメソッド
    protected override void awakeControll()
    {
        //Event受信用メソッド群をアタッチ
        gameObject.AddComponent<APEvent_Lobby_MonsterHensei>();

        // Every screen starts by waiting for prefabs, and the tutorial is checked once the
        // tutorial prefab exists.
        step = HenseiStep.WaitPrefabLoad;
		tutorial = TutorialStep.Check ;
    }

    protected override void startControll() { }

    protected override void updateControll()
    {
        //チュートリアル
		updateTutorialStep();


        // Runs after the tutorial step each frame; the back-key handling below runs after the step
        // machine.
        switch (step)
        {
            case HenseiStep.WaitPrefabLoad:
                // List, detail, sort, filter and menu prefabs must all be attached by message before the UI can
                // be built.
                if (IsReadyListPrefab && IsReadyDetailPrefab && IsReadySortDialogPrefab && IsReadyFilterDialogPrefab && henseiMenu != null)
                {
                    step = HenseiStep.ListInit;
                }
                break;
            case HenseiStep.ListInit:
                // The UI is built once here, and then the lobby state's requestGetDeck flag
                // decides whether decks are loaded now.
                InitList();
                lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterHensei>();
                if (lobbyclass.requestGetDeck)
                {
                    Debug.Log("requestGetDeck");
                    step = HenseiStep.ReqGetDeckData;
                    // The flag is cleared so the request is handled only once.
                    lobbyclass.requestGetDeck = false;
                    SetViewMode(ViewMode.HenseiMenu);
                }
                else
                {
                    step = HenseiStep.Running;
                }
                break;

            case HenseiStep.ReqGetDeckData:
                // Waits for the menu to be set, because SetDeckData fills it and then moves the
                // step to Running.
                if (henseiMenu != null)
                {
                    SetDeckData();
                }
                break;

            case HenseiStep.Running:
                // A later reload request while Running goes back to the menu, refreshes the list
                // with its filter reset and loads decks again.
                if(lobbyclass.requestGetDeck){//戻るロジック
                    Debug.Log("requestGetDeck");
                    step = HenseiStep.ReqGetDeckData;
                    SetViewMode(ViewMode.HenseiMenu);

                    if (henseiListTopMenu != null) { henseiListTopMenu.UpdateNumLabel(); }
                    if (henseiList != null) { henseiList.ResetFilterFlag(); henseiList.UpdateList(prefabCard); }
                    lobbyclass.requestGetDeck = false;
                }
                break;

            case HenseiStep.ReqSetDeckData:
                // Any earlier request component is destroyed first, so at most one set-deck
                // component exists.
                if (ljSetDeckData != null) { Destroy(ljSetDeckData); }
                ljSetDeckData = gameObject.AddComponent<LoadJsons_SetDeckData>();
                ljSetDeckData.deck_id = listDeck[nowDeckIndex].deckId.ToString();
                ljSetDeckData.user_inventory_ids.Clear();
                // The nine slot ids are sent as strings in slot order, leader first.
                ljSetDeckData.user_inventory_ids.Add(listDeck[nowDeckIndex].deckDataList[0].ToString());
                ljSetDeckData.user_inventory_ids.Add(listDeck[nowDeckIndex].deckDataList[1].ToString());
                ljSetDeckData.user_inventory_ids.Add(listDeck[nowDeckIndex].deckDataList[2].ToString());
                ljSetDeckData.user_inventory_ids.Add(listDeck[nowDeckIndex].deckDataList[3].ToString());
                ljSetDeckData.user_inventory_ids.Add(listDeck[nowDeckIndex].deckDataList[4].ToString());
                ljSetDeckData.user_inventory_ids.Add(listDeck[nowDeckIndex].deckDataList[5].ToString());
                ljSetDeckData.user_inventory_ids.Add(listDeck[nowDeckIndex].deckDataList[6].ToString());
                ljSetDeckData.user_inventory_ids.Add(listDeck[nowDeckIndex].deckDataList[7].ToString());
                ljSetDeckData.user_inventory_ids.Add(listDeck[nowDeckIndex].deckDataList[8].ToString());
                ljSetDeckData.onFinish = OnFinishSetDeckData;
                // The step waits in WaitSetDeckData until OnFinishSetDeckData sets Running.
                step = HenseiStep.WaitSetDeckData;
                break;
            case HenseiStep.ReqResetDeckData:
                if (ljSetDeckData != null) { Destroy(ljSetDeckData); }
                ljSetDeckData = gameObject.AddComponent<LoadJsons_SetDeckData>();
                ljSetDeckData.deck_id = listDeck[nowDeckIndex].deckId.ToString();
                // The reset reuses the set-deck request with an empty id list, and it too finishes
                // through OnFinishSetDeckData.
                ljSetDeckData.user_inventory_ids.Clear();
                ljSetDeckData.onFinish = OnFinishSetDeckData;
                step = HenseiStep.WaitResetDeckData;
                break;
            case HenseiStep.ReqSetMainDeck:
                
                if (ljSetMainDeck != null) { Destroy(ljSetMainDeck); }
                ljSetMainDeck = gameObject.AddComponent<LoadJsons_SetMainDeck>();
                ljSetMainDeck.deck_id = listDeck[nowDeckIndex].deckId.ToString();
                // On success OnFinishSetMainDeck makes the current page the main deck.
                ljSetMainDeck.onFinish = OnFinishSetMainDeck;
                step = HenseiStep.WaitSetMainDeck;
                break;
            default:
                break;
        }

        // バックキーの処理
        if (lobbyclass != null && lobbyclass.onBackKey)
        {
            // The flag is cleared before the tutorial check, so a press made during the tutorial
            // is dropped rather than kept for later.
            lobbyclass.onBackKey = false;

			if( tutorial != MonsterMenuRoot.TutorialStep.End )
            {
				// チュートリアル中はホームボタンを殺す
				return ;
			}

            // The back key closes the topmost overlay first: sort dialog, then filter dialog, then
            // random dialog, and only then calls the mode's back method.
            if (TrnMonsterSortDialog.IsActiveDialog)
            {
                sortDialog.onCloseButton();
            }
            else if (TrnMonsterFilterDialog.IsActiveDialog)
            {
                filterDialog.onCloseButton();
            }
            else if (randomDialog.gameObject.activeSelf) {
                randomDialog.SetView(false);
            }
            else if (onBackKeyMethod != null)
            {
                // The cancel sound plays only when a mode method is called.
                SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
                SendMessage(onBackKeyMethod);
            }
        }
    }

    protected override void destroyControll() { }
    #region CardDetailControll

    /// <summary>
    /// Only the normal detail mode has a view here; any other mode leaves the screen as it is.
    /// </summary>
    protected override void SetDetailView(DetailMode mode)
    {
        switch (mode)
        {
            case DetailMode.Normal:
                SetViewMode(ViewMode.NormalCardDetail);
                break;
            default:
                break;
        }
    } 
    #endregion

}
