/*
 * Drives the monster library screen with a step machine in updateControll. It first waits until
 * every list, detail, sort and filter prefab reference is set. Once the lobby state raises its
 * startMenu flag, it builds the card list, card detail, card-up window and both dialogs, then
 * shows the list. After that, each new startMenu raise resets the filters and rebuilds the list.
 * View changes go through SetViewMode, which also picks the method the back key will call; the
 * back key is read from the lobby state's onBackKey flag, which this class clears after handling
 * it.
 */
using UnityEngine;

public class MonsterLibrary : MonsterMenuRoot
{
    public enum LibraryStep
    {
        WaitPrefabLoad = 0,
        ListInit = 1,
        Running = 2,
    }

    public enum ViewMode
    {
        CardList,
        NormalCardDetail,
    }

    public static readonly int material_max = 10;

    /// <summary>
    /// Moves forward only inside updateControll; awakeControll sets it back to the first step.
    /// </summary>
    private LibraryStep step = LibraryStep.WaitPrefabLoad;

    private MonsterLibraryList libraryList;

    private MonsterLibraryListTopMenu libraryListTopMenu;

    private LibrarySortDialog sortDialog;

    private LibraryFilterDialog filterDialog;



    // 戻るボタンの指定
    private string onBackKeyMethod = null;

    /// <summary>
    /// Stays null until the ListInit step first runs, which keeps the back-key check at the end of
    /// updateControll inert before then.
    /// </summary>
    private LLState_Lobby_MonsterZukan lobbyclass;
    /// <summary>
    /// These readiness checks rely on Unity's object-to-bool conversion, which is false for
    /// unassigned or destroyed references.
    /// </summary>
    protected bool IsReadySortDialogPrefab
    {
        get { return prefabDialogWindow && prefabSortScroll && prefabSortButton; }
    }
    protected bool IsReadyFilterDialogPrefab
    {
        get { return prefabDialogWindow && prefabFilterScroll && prefabFilterToggle; }
    }

    protected bool IsReadyDetailPrefab
    {
        get { return prefabNormalCardDetail && prefabCardUp; }
    }
    protected bool IsReadyListPrefab
    {
        get { return prefabListView && prefabCard; }
    }

    /// <summary>
    /// Hands the top menu the sort and filter openers; these use the dialogs created in InitList,
    /// so they assume InitList has already run.
    /// </summary>
    public void SetLibraryListTopMenu(MonsterLibraryListTopMenu menu)
    {
        libraryListTopMenu = menu;
        if (libraryListTopMenu != null)
        {
            libraryListTopMenu.SetSortAndFilterDialogMethod(new System.Action(OpenSortDialog), new System.Action(OpenFilterDialog));
        }
    }

    void InitList()
    {
        // The list is parented to this object's parent, alongside it, while the detail, the
        // card-up window and the dialogs below are parented under this object.
        GameObject prefab = Instantiate(prefabListView) as GameObject;
        SetParent(prefab, transform.parent);
        libraryList = prefab.AddComponent<MonsterLibraryList>();
        libraryList.SetReceiver(this);
        libraryList.CreateList(prefabCard, MonsterLibraryList.ScrollArea.Normal);

        prefab = Instantiate(prefabNormalCardDetail) as GameObject;
        SetParent(prefab, transform);
        normalCardDetail = prefab.AddComponent<NormalCardDetail>();
        normalCardDetail.SetView(false);
        // The detail's own back button calls GoToCardList by name, which only switches views; the
        // back key instead goes through DetailBack.
        normalCardDetail.SetBackButtonMethod(gameObject, "GoToCardList");

        prefab = Instantiate(prefabCardUp) as GameObject;
        SetParent(prefab, transform);
        cardUpWindow = prefab.AddComponent<CardUpWindow>();
        cardUpWindow.SetView(false);
        normalCardDetail.SetCardUpWindow(cardUpWindow);

        // The sort and filter dialogs are built here after WaitPrefabLoad has confirmed
        // their prefabs.
        sortDialog = LibrarySortDialog.CreateDialog(prefabDialogWindow, prefabSortScroll, prefabSortButton, MonsterLibraryList.SortButtonText);
        filterDialog = LibraryFilterDialog.CreateDialog(prefabDialogWindow, prefabFilterScroll, prefabFilterToggle, MonsterLibraryList.FilterToggleText);

        SetParent(sortDialog.gameObject, transform);
        SetParent(filterDialog.gameObject, transform);
    }

    void SetViewMode(ViewMode mode)
    {
        // Cleared first so a mode not listed below leaves the back key with no action.
        onBackKeyMethod = null;
        switch (mode)
        {
            case ViewMode.CardList:
                if (libraryList != null)
                {
                    libraryList.SetView(true);
                }
                if (libraryListTopMenu != null)
                {
                    libraryListTopMenu.SetView(true);
                }
                if (normalCardDetail != null)
                {
                    normalCardDetail.SetView(false);
                }

                // 戻るボタンの指定
                onBackKeyMethod = "Event_Select_Back";
                break;
            case ViewMode.NormalCardDetail:
                if (libraryList != null)
                {
                    libraryList.SetView(false);
                }
                if (libraryListTopMenu != null)
                {
                    libraryListTopMenu.SetView(false);
                }
                if (normalCardDetail != null)
                {
                    normalCardDetail.SetView(true);
                }
                // 戻るボタンの指定
                onBackKeyMethod = "DetailBack";
                break;
        }
    }

    void GoToCardList()
    {
        SetViewMode(ViewMode.CardList);
    }

    void DetailBack()
    {
        // カードアップウインドウが開いていれば、それをとじる
        if (cardUpWindow.gameObject.activeSelf)
        {
            cardUpWindow.SetView(false);
            return;
        }

        // Reached only when the card-up window was already closed, so with it open a second back
        // press is needed to return to the list; the footer is shown again only on this path.
        SetViewMode(ViewMode.CardList);
        LobbyFooterController.SetVisibilty(true);
    }



    void OpenSortDialog()
    {
        sortDialog.OpenDialog(libraryList);
    }

    void OpenFilterDialog()
    {
        filterDialog.OpenDialog(libraryList);
    }

    protected override void awakeControll()
    {
        this.step = LibraryStep.WaitPrefabLoad;
        gameObject.AddComponent<APEvent_Lobby_MonsterZukan>();
    }

    protected override void startControll()
    {

    }

    protected override void updateControll()
    {
        switch (step)
        {
            // List, detail, sort and filter prefabs all gate progress.
            case LibraryStep.WaitPrefabLoad:
                if (IsReadyListPrefab && IsReadyDetailPrefab && IsReadySortDialogPrefab && IsReadyFilterDialogPrefab)
                {
                    step = MonsterLibrary.LibraryStep.ListInit;
                }
                break;
            case LibraryStep.ListInit:
                // Fetched every frame while waiting until the lobby state raises startMenu; the
                // flag is then cleared so the same request is not handled again in Running.
                lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterZukan>();
                if (lobbyclass.startMenu)
                {
                    InitList();
                    SetViewMode(ViewMode.CardList);
                    step = LibraryStep.Running;

                    lobbyclass.startMenu = false;
                }


                break;
            case LibraryStep.Running:
                // A later startMenu raise rebuilds the existing list with sort and filter reset,
                // instead of creating the list objects again.
                if (lobbyclass.startMenu)
                {
                    SetViewMode(ViewMode.CardList);
                    // 並び順、フィルター表示はリセットする
                    if (libraryList != null)
                    {
                        libraryList.ResetFilterFlag();
                        libraryList.UpdateList(prefabCard);
                    }
                    lobbyclass.startMenu = false;
                }
                break;
        }

        // 自局のものだけを処理したいので、以下のように。
        if (lobbyclass != null && lobbyclass.onBackKey)
        {
            // Cleared before handling so one press acts once; an open dialog takes priority over
            // the view's back method, with sort checked first and then filter.
            lobbyclass.onBackKey = false;
            if (LibrarySortDialog.IsActiveDialog)
            {
                sortDialog.onCloseButton();
            }
            else if (LibraryFilterDialog.IsActiveDialog)
            {
                filterDialog.onCloseButton();
            }
            else if (onBackKeyMethod != null)
            {
                SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
                // Calls the method named by onBackKeyMethod on the components of this object.
                SendMessage(onBackKeyMethod);
            }
        }
    }

    protected override void destroyControll()
    {

    }

    /// <summary>
    /// Only Normal switches views; other detail modes are ignored here.
    /// </summary>
    protected override void SetDetailView(DetailMode mode)
    {
        switch (mode)
        {
            case DetailMode.Normal:
                SetViewMode(ViewMode.NormalCardDetail);
                break;
        }
    }
}
