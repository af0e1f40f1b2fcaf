/*
 * Shows the monster library as a scrolling grid of cards, built on ListGridControll. awakeControll
 * caches the scroll bar, panel areas and camera markers, turns on every filter flag and sets the
 * sort to CardNo. CreateList measures the card prefab, picks a scroll area and starts
 * loadLibraryCard, which builds one card per filtered, sorted library join. UpdateList and the
 * sort and filter handlers then refill the existing card slots by position, and every coroutine
 * repositions the grid and puts the drag camera back at DragCamera_reset_pos after each full row.
 * Card taps go to the MonsterLibrary set by SetReceiver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MonsterLibraryList : ListGridControll
{
    /// <summary>
    /// Order matters: FilterMonsterJoin reads flags by position, 0 to 2 for the three elements and
    /// 3 to 7 for rarity 1 to 5, and FilterToggleText lists labels in this same order.
    /// </summary>
    public enum FilterFlag
    {
        SpiritType = 0,
        SkillType,
        BodyType,
        Rare_1,
        Rare_2,
        Rare_3,
        Rare_4,
        Rare_5,
    }

    /// <summary>
    /// Chooses which scroll bar sprites, panel area and camera reset marker SetScrollArea switches
    /// to.
    /// </summary>
    public enum ScrollArea
    {
        Normal,
        Short,
    }

    /// <summary>
    /// SortList casts a plain int to this enum, so sort button indexes must follow this order, the
    /// same order SortButtonText uses.
    /// </summary>
    public enum SortType
    {
        HP = 0,
        Spirit,
        Skill,
        Body,
        FriendPower,
        Rare,
        CardNo,
    }

    /// <summary>
    /// Rebuilt on every get: each enum name, such as "HP", is looked up in the common sort_button
    /// table, and the enum name itself is used when there is no entry.
    /// </summary>
    public static string[] SortButtonText
    {
        get
        {
            System.Array arr_enum = System.Enum.GetValues(typeof(SortType));
            Dictionary<string, string> arr_msg = MstDefinesGetter.GetCommon().sort_button;
            List<string> sortName = new List<string>();
            foreach (object obj in arr_enum)
            {
                if (arr_msg.ContainsKey(obj.ToString()))
                {
                    sortName.Add(arr_msg[obj.ToString()]);
                }
                else
                {
                    sortName.Add(obj.ToString());
                }
            }
            
            return sortName.ToArray();
        }
    }
    /// <summary>
    /// Same lookup as SortButtonText, using the filter_button table and FilterFlag order.
    /// </summary>
    public static string[] FilterToggleText
    {
        get
        {
            System.Array arr_enum = System.Enum.GetValues(typeof(FilterFlag));
            Dictionary<string, string> arr_msg = MstDefinesGetter.GetCommon().filter_button;
            List<string> filterName = new List<string>();
            foreach (object obj in arr_enum)
            {
                if (arr_msg.ContainsKey(obj.ToString()))
                {
                    filterName.Add(arr_msg[obj.ToString()]);
                }
                else
                {
                    filterName.Add(obj.ToString());
                }
            }

            return filterName.ToArray();
        }
    }

    public SortType NowSortType
    {
        get { return mSortType; }
    }
    /// <summary>
    /// Returns a new array on every get, so writing to it does not change mFilterFlag; the filter
    /// lambdas in the coroutines call this once per join.
    /// </summary>
    public bool[] FilterFlags
    {
        get { return mFilterFlag.ToArray(); }
    }

    /// <summary>
    /// Used by CreateCard for a new card; CardBaseSetting then sets Library view on every card it
    /// configures.
    /// </summary>
    protected virtual UICardControll.ViewMode CardViewMode
    {
        get { return UICardControll.ViewMode.Normal; }
    }

    /// <summary>
    /// Starts as CardNo in awakeControll and changes only through SortList.
    /// </summary>
    private SortType mSortType;
    /// <summary>
    /// One entry per FilterFlag member, created in awakeControll; it is null before that, which is
    /// why ResetFilterFlag checks it.
    /// </summary>
    private List<bool> mFilterFlag;

    /// <summary>
    /// Count of library joins that have a mst record. It is measured in InitListObject and can only
    /// grow in UpdateLibraryCardInfo; while it is zero, no list coroutine starts.
    /// </summary>
    private int mCardBoxMaxSize;
    /// <summary>
    /// Latest count of joins, either all joins or the filtered ones, depending on which method
    /// wrote it last.
    /// </summary>
    private int mCardBoxNowSize;

    protected UIScrollBar scrollBar;
    protected UISprite sbBG;
    protected UISprite sbBG_short;
    protected UISprite sbFG;
    protected UISprite sbFG_short;

    protected UIWidget uiPanelArea;
    protected UIWidget uiPanelAreaShort;
    protected UIAnchor TopLeft;
    protected UIAnchor BottomRight;

    /// <summary>
    /// Measured once in InitListObject relative to each panel, then passed to
    /// scrollBarCtrl.ChangeScrollArea when the area changes.
    /// </summary>
    protected Bounds boundsArea;
    protected Bounds boundsAreaShort;

    protected Transform DragCamera_default_pos;
    protected Transform DragCamera_short_pos;
    /// <summary>
    /// Where every refresh puts the drag camera. It comes from a marker transform when one exists,
    /// otherwise from the camera's own position at init.
    /// </summary>
    protected Vector3 DragCamera_reset_pos;

    /// <summary>
    /// Cleared just before loadLibraryCard starts and set only at its end; the update and sort
    /// coroutines leave it alone.
    /// </summary>
    protected bool isUpdateLoadCardEnd = false;

    private MonsterLibrary libraryRoot;

    /// <summary>
    /// InitListObject must run first, because SetScrollArea uses the bounds and reset position it
    /// computes. Cards are loaded only when the grid exists.
    /// </summary>
    public void CreateList(UnityEngine.Object prefabCard, ScrollArea area = ScrollArea.Normal)
    {
        InitListObject(prefabCard);

        SetScrollArea(area);

        if (uiGrid)
        {
            LoadLibraryCardInfo(prefabCard);
        }
    }

    /// <summary>
    /// Skips InitListObject and SetScrollArea and reuses the card slots that already exist, so
    /// CreateList must have run before.
    /// </summary>
    public void UpdateList(UnityEngine.Object prefabCard)
    {
        UpdateLibraryCardInfo(prefabCard);
    }

    /// <summary>
    /// Disables each card whose join has the same trn.userInventoryId as an entry in mjs and
    /// enables every other card that has a join. Cards without a join are left as they are. Each
    /// card does a linear search, so the cost is cards times mjs.
    /// </summary>
    public void SetDisableCard(MonsterJoin[] mjs)
    {
        itemBases.ForEach((item) =>
        {
            CardObjBase card = item as CardObjBase;
            if (card != null && card.monsterJoin != null)
            {
                MonsterJoin obj = System.Array.Find<MonsterJoin>(mjs, (_obj) =>
                {
                    if (_obj != null && _obj.trn != null &&
                        card.monsterJoin != null && card.monsterJoin.trn != null)
                    {
                        return _obj.trn.userInventoryId == card.monsterJoin.trn.userInventoryId;
                    }
                    return false;
                });

                if (obj != null)
                {
                    // 매칭 되면 비활성화 상태로 전환
                    card.SetButtonEnable(false);
                }
                else
                {
                    card.SetButtonEnable(true);
                }
            }
        });
    }

    /// <summary>
    /// Applies one enabled state to every card slot, whether it holds a join or not.
    /// </summary>
    public void SetEnableCardAll(bool flag)
    {
        itemBases.ForEach((item) =>
        {
            CardObjBase card = item as CardObjBase;
            if (card != null)
            {
                card.SetButtonEnable(flag);
            }
        });
    }

    /// <summary>
    /// Only changes the flags; the grid shows them once a refresh such as UpdateList or FilterList
    /// runs.
    /// </summary>
    public void ResetFilterFlag()
    {
        if (mFilterFlag != null)
        {
            for (int i = 0; i < mFilterFlag.Count; i++)
            {
                mFilterFlag[i] = true;
            }
        }
    }

    public void SetView(bool flag)
    {
    }

    public void SetReceiver(MonsterLibrary root)
    {
        libraryRoot = root;
    }

    /// <summary>
    /// Creates one CardObjBase and one card prefab instance per filtered, sorted join. After each
    /// completed row it repositions the grid and yields for a frame. For example, with 5 per line
    /// and 12 joins it yields after cards 5 and 10, and the last 2 are placed by the final
    /// reposition.
    /// </summary>
    IEnumerator loadLibraryCard(UnityEngine.Object prefabCard)
    {
        int count = 0;
        int maxPerLine = this.GridMaxPerLine;
        // A non-positive row width falls back to 10, which keeps the division and modulo below
        // from failing.
        if (maxPerLine <= 0)
        {
            maxPerLine = 10;
        }
        // Based on the unfiltered total, not the filtered count. With 30 library entries and 5 per
        // line, lastLine is 25, and later indexes 26 to 29 keep baseVisible along with the first
        // row.
        int lastLine = mCardBoxMaxSize - maxPerLine;
        if (lastLine < 0)
        {
            lastLine = 0;
        }

        // The query is deferred, so each Count() and the foreach run the filter over all library
        // joins again.
        IEnumerable<MonsterJoin> mjs = MonsterManager.JoinOfLibrary().Where(
           (MonsterJoin c) => { return this.FilterMonsterJoin(c, this.FilterFlags); });
        Debug.Log("loadLibraryCard count={0}", mjs.Count());
        mjs = this.SortMonsterJoin(mjs, this.NowSortType);
        // Passes the index of the last row: 12 joins at 5 per line gives (12-1)/5 = 2. With no
        // joins, -1/5 truncates to 0.
        setScrollBar((mjs.Count() - 1) / maxPerLine);

        foreach (var mj in mjs)
        {
            CardObjBase cardbase = null;
            // The slot index is count even when AddItemBase returns null, because count still
            // advances, so indexes keep matching sort positions.
            cardbase = this.AddItemBase<CardObjBase>(count);
            if (cardbase != null)
            {
                cardbase.monsterJoin = mj;
                UICardControll ucc = CreateCard(prefabCard);
                if (ucc)
                {
                    cardbase.uiCardControll = ucc;
                }

                cardbase.gameObject.layer = uiGrid.gameObject.layer;
                NGUITools.SetChildLayer(cardbase.transform, uiGrid.gameObject.layer);
                NGUITools.SetChildLayer(ucc.transform, uiGrid.gameObject.layer);

                // Sets the library view, the stat label for the current sort and the enabled state
                // from the join's lib record.
                CardBaseSetting(ref cardbase);
            }
            count++;

            if (count % maxPerLine == 0)
            {
                ReqGridReposition();
                resetdraggableCameraPos();
                yield return mj;
            }
        }

        // Only the first row and the rows after lastLine keep baseVisible; all middle slots are
        // turned off.
        itemBases.ForEach(delegate (ItemObjBase obj)
        {
            if (obj.IndexNo < maxPerLine || lastLine < obj.IndexNo)
            {
                obj.baseVisible = true;
            }
            else
            {
                obj.baseVisible = false;
            }
        });

        // Set before the final reposition, so anything that checks it sees the end of the build in
        // this same frame.
        isUpdateLoadCardEnd = true; // 로드 종료 플래그 세움

        ReqGridReposition();
        resetdraggableCameraPos();

        yield break;
    }
    /// <summary>
    /// Fills existing slots in sorted order and creates new slots only when the filtered list is
    /// longer than itemBases. Slots past the end are hidden, not destroyed. Here lastLine uses the
    /// filtered count: 12 joins at 5 per line gives 7, so indexes 0 to 4 and 8 to 11 get
    /// baseVisible.
    /// </summary>
    IEnumerator updateLibraryCard(UnityEngine.Object prefabCard)
    {
        int count = 0;
        int maxPerLine = this.GridMaxPerLine;
        if (maxPerLine <= 0)
        {
            maxPerLine = 10;
        }

        IEnumerable<MonsterJoin> mjs = MonsterManager.JoinOfLibrary().Where(
            (MonsterJoin c) => { return this.FilterMonsterJoin(c, this.FilterFlags); });

        Debug.Log("updateLibraryCard count={0}", mjs.Count());
        mjs = this.SortMonsterJoin(mjs, this.NowSortType);

        int lastLine = mjs.Count() - maxPerLine;
        if (lastLine < 0)
        {
            lastLine = 0;
        }

        setScrollBar( (mjs.Count() - 1) / maxPerLine);

        foreach (var mj in mjs)
        {
            if (count < itemBases.Count)
            {
                // Assumes every item base is a CardObjBase; any other type would be null here.
                CardObjBase cardbase = itemBases[count] as CardObjBase;
                cardbase.monsterJoin = mj;
                CardBaseSetting(ref cardbase);
            }
            else
            {
                CardObjBase cardbase = null;
                cardbase = this.AddItemBase<CardObjBase>(count);
                if (cardbase != null)
                {
                    cardbase.monsterJoin = mj;
                    UICardControll ucc = CreateCard(prefabCard);
                    if (ucc)
                    {
                        cardbase.uiCardControll = ucc;
                    }

                    cardbase.gameObject.layer = uiGrid.gameObject.layer;
                    NGUITools.SetChildLayer(cardbase.transform, uiGrid.gameObject.layer);
                    NGUITools.SetChildLayer(ucc.transform, uiGrid.gameObject.layer);

                    CardBaseSetting(ref cardbase);
                }
            }
            count++;

            if (count % maxPerLine == 0)
            {
                ReqGridReposition();
                resetdraggableCameraPos();
                yield return mj;
            }
        }

        // Cards with an index at or past the filtered count are hidden but stay in itemBases for
        // later reuse.
        itemBases.ForEach(delegate (ItemObjBase obj)
        {
            if (obj.IndexNo < mjs.Count())
            {
                CardObjBase cardbase = obj as CardObjBase;
                cardbase.SetCardView(true);
            }
            else
            {
                CardObjBase cardbase = obj as CardObjBase;
                cardbase.SetCardView(false);
            }

            if (obj.IndexNo < maxPerLine ||(lastLine < obj.IndexNo && obj.IndexNo < mjs.Count()))
            {
                obj.baseVisible = true;
            }
            else
            {
                obj.baseVisible = false;
            }
        });

        ReqGridReposition();
        resetdraggableCameraPos();

        yield break;
    }
    /// <summary>
    /// Same refill as updateLibraryCard, but it never creates slots: once the sorted list outruns
    /// itemBases, the loop stops and the remaining joins are not shown.
    /// </summary>
    IEnumerator SortAndFilterHavingCard(IEnumerable<MonsterJoin> monsterjoins)
    {
        int count = 0;
        int maxPerLine = this.GridMaxPerLine;
        if (maxPerLine <= 0)
        {
            maxPerLine = 10;
        }

        // Already filtered by SortAndFilterHavingCardInfo, so only sorting is done here.
        IEnumerable<MonsterJoin> mjs = monsterjoins;
        mjs = this.SortMonsterJoin(mjs, this.NowSortType);

        int lastLine = mjs.Count() - maxPerLine;
        if (lastLine < 0)
        {
            lastLine = 0;
        }

        setScrollBar((mjs.Count() - 1) / maxPerLine);

        foreach (var mj in mjs)
        {
            if (count < itemBases.Count)
            {
                CardObjBase cardbase = itemBases[count] as CardObjBase;
                cardbase.monsterJoin = mj;
                CardBaseSetting(ref cardbase);
            }
            else
            {
                break;
            }

            count++;

            if (count % maxPerLine == 0)
            {
                ReqGridReposition();
                resetdraggableCameraPos();
                yield return mj;
            }
        }

        itemBases.ForEach(delegate (ItemObjBase obj)
        {
            if (obj.IndexNo < mjs.Count())
            {
                CardObjBase cardbase = obj as CardObjBase;
                cardbase.SetCardView(true);
            }
            else
            {
                CardObjBase cardbase = obj as CardObjBase;
                cardbase.SetCardView(false);
            }

            if (obj.IndexNo < maxPerLine || (lastLine < obj.IndexNo && obj.IndexNo < mjs.Count()))
            {
                obj.baseVisible = true;
            }
            else
            {
                obj.baseVisible = false;
            }
        });

        ReqGridReposition();
        resetdraggableCameraPos();

        yield break;
    }


    /// <summary>
    /// The button methods are bound by the names "OnCardClick" and "OnCardLongPress" on this
    /// GameObject, so renaming those handlers breaks taps. The prefab must have a UIDragCamera in
    /// its children, otherwise the next step throws.
    /// </summary>
    private UICardControll CreateCard(UnityEngine.Object prefabCard)
    {
        GameObject go = (Instantiate(prefabCard) as GameObject);
        go.name = prefabCard.name;
        UICardControll ucc = go.AddComponent<UICardControll>();
        ucc.SetViewMode(CardViewMode);
        ucc.SetButtonMethod(gameObject, "OnCardClick", "OnCardLongPress");

        UIDragCamera uiDragecamera = go.GetComponentInChildren<UIDragCamera>();
        uiDragecamera.draggableCamera = draggableCamera;

        return ucc;
    }

    /// <summary>
    /// A join without a mst record never matches.
    /// </summary>
    private bool CheckCardType(MonsterJoin mj, ChrDefine.eCardType type)
    {
        if (mj.mst != null)
        {
            return mj.mst.card_type == (int)type;
        }

        return false;
    }

    /// <summary>
    /// Called after every row so repositioning new cards does not leave the view scrolled away from
    /// its start.
    /// </summary>
    private void resetdraggableCameraPos()
    {
        if (draggableCamera != null)
        {
            Camera camera = draggableCamera.camera;
            if (camera != null)
            {
                camera.transform.localPosition = DragCamera_reset_pos;
            }
        }
    }

    /// <summary>
    /// Gets the cell size by creating a temporary prefab copy, reading its absolute widget bounds
    /// and destroying it. mCardBoxMaxSize is measured only when a prefab is given.
    /// </summary>
    protected void InitListObject(UnityEngine.Object prefabCard)
    {
        InitGridObject();
        if (uiPanelArea != null)
        {
            boundsArea = NGUIMath.CalculateRelativeWidgetBounds(uiPanelArea.transform);
        }
        if (uiPanelAreaShort != null)
        {
            boundsAreaShort = NGUIMath.CalculateRelativeWidgetBounds(uiPanelAreaShort.transform);
        }

        if (prefabCard)
        {
            GameObject go = Instantiate(prefabCard) as GameObject;
            if (go)
            {
                Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(go.transform);
                ItemFrameSize = bounds.size;
                Destroy(go);
            }

            var all_mj = MonsterManager.JoinOfLibrary().Where((MonsterJoin c) => { return c.mst != null; });
            if (all_mj != null)
            {
                mCardBoxMaxSize = all_mj.Count();
                mCardBoxNowSize = mCardBoxMaxSize;
            }
            else
            {
                mCardBoxMaxSize = mCardBoxNowSize = 0;
            }
        }

        // A marker transform takes precedence over the camera's current position.
        if (DragCamera_default_pos != null)
        {
            DragCamera_reset_pos = DragCamera_default_pos.localPosition;
        }
        else if (draggableCamera != null)
        {
            Camera camera = draggableCamera.camera;
            if (camera != null)
            {
                DragCamera_reset_pos = camera.transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Without library entries no coroutine starts and isUpdateLoadCardEnd keeps its old value.
    /// </summary>
    protected void LoadLibraryCardInfo(UnityEngine.Object prefabCard)
    {
        if (draggableCamera != null)
        {
            Camera camera = draggableCamera.camera;
            if (camera != null)
            {
                camera.transform.localPosition = DragCamera_reset_pos;
            }
        }

        if (0 < mCardBoxMaxSize)
        {
            isUpdateLoadCardEnd = false;

            StartCoroutine(loadLibraryCard(prefabCard));
        }
    }

    /// <summary>
    /// mCardBoxMaxSize only ever rises here, so a shrinking library keeps the larger size.
    /// </summary>
    protected void UpdateLibraryCardInfo(UnityEngine.Object prefabCard)
    {
        if (draggableCamera != null)
        {
            Camera camera = draggableCamera.camera;
            if (camera != null)
            {
                camera.transform.localPosition = DragCamera_reset_pos;
            }
        }

        var all_mj = MonsterManager.JoinOfLibrary().Where((MonsterJoin c) => { return c.mst != null; });
        if (all_mj != null)
        {
            mCardBoxNowSize = all_mj.Count();
            if (mCardBoxMaxSize < mCardBoxNowSize)
            {
                mCardBoxMaxSize = mCardBoxNowSize;
            }
        }

        if (0 < mCardBoxMaxSize)
        {
            StartCoroutine(updateLibraryCard(prefabCard));
        }
    }

    /// <summary>
    /// Gated on mCardBoxMaxSize rather than the filtered count. A filter that matches nothing still
    /// runs the coroutine, whose loop does nothing, so SetCardView(false) hides every slot.
    /// </summary>
    protected void SortAndFilterHavingCardInfo()
    {
        if (draggableCamera != null)
        {
            Camera camera = draggableCamera.camera;
            if (camera != null)
            {
                camera.transform.localPosition = DragCamera_reset_pos;
            }
        }

        var all_mj = MonsterManager.JoinOfLibrary().Where((MonsterJoin c) => { return c.mst != null; });
        IEnumerable<MonsterJoin> filteredJoins = FilterMonsterJoin(all_mj, this.FilterFlags);
        if (filteredJoins != null)
        {
            mCardBoxNowSize = filteredJoins.Count();
        }

        if (0 < mCardBoxMaxSize)
        {
            StartCoroutine(SortAndFilterHavingCard(filteredJoins));
        }
    }

    /// <summary>
    /// Swaps the scroll bar sprite pair, anchors the corners to the chosen panel, resizes the
    /// scroll area and updates the camera reset position. When the matching marker is missing, the
    /// earlier reset position is kept. With scrollBar set, all four sprites must exist.
    /// </summary>
    protected void SetScrollArea(ScrollArea mode)
    {
        switch (mode)
        {
            case ScrollArea.Normal:
                if (scrollBar != null)
                {
                    NGUITools.SetActive(sbBG.gameObject, true);
                    NGUITools.SetActive(sbFG.gameObject, true);
                    NGUITools.SetActive(sbBG_short.gameObject, false);
                    NGUITools.SetActive(sbFG_short.gameObject, false);
                    scrollBar.backgroundWidget = sbBG;
                    scrollBar.foregroundWidget = sbFG;
                    // Calls OnStart on the scroll bar object's components so it picks up the
                    // swapped widgets.
                    scrollBar.SendMessage("OnStart");
                }

                if (uiPanelArea != null)
                {
                    if (TopLeft != null)
                    {
                        TopLeft.container = uiPanelArea.gameObject;
                    }
                    if (BottomRight != null)
                    {
                        BottomRight.container = uiPanelArea.gameObject;
                    }
                    scrollBarCtrl.ChangeScrollArea(boundsArea, ref uiGridPanel);
                    NGUITools.SetActive(uiPanelArea.gameObject, true);
                }

                if (DragCamera_default_pos != null)
                {
                    DragCamera_reset_pos = DragCamera_default_pos.localPosition;
                }
                break;

            case ScrollArea.Short:
                if (scrollBar != null)
                {
                    NGUITools.SetActive(sbBG.gameObject, false);
                    NGUITools.SetActive(sbFG.gameObject, false);
                    NGUITools.SetActive(sbBG_short.gameObject, true);
                    NGUITools.SetActive(sbFG_short.gameObject, true);
                    scrollBar.backgroundWidget = sbBG_short;
                    scrollBar.foregroundWidget = sbFG_short;
                    scrollBar.SendMessage("OnStart");
                }

                if (uiPanelArea != null)
                {
                    if (TopLeft != null)
                    {
                        TopLeft.container = uiPanelAreaShort.gameObject;
                    }
                    if (BottomRight != null)
                    {
                        BottomRight.container = uiPanelAreaShort.gameObject;
                    }
                    scrollBarCtrl.ChangeScrollArea(boundsAreaShort, ref uiGridPanel);
                    NGUITools.SetActive(uiPanelArea.gameObject, false);
                }

                if (DragCamera_short_pos != null)
                {
                    DragCamera_reset_pos = DragCamera_short_pos.localPosition;
                }
                break;
        }
    }

    /// <summary>
    /// Acts only on joins that have a lib record: it plays the accept sound and opens the detail
    /// view through the receiver. OnCardLongPress does the same.
    /// </summary>
    protected void OnCardClick(UICardControll ucc)
    {
        if (libraryRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.lib != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            libraryRoot.SelectUnitDetail(ucc.monsterJoin);
        }
    }

    protected void OnCardLongPress(UICardControll ucc)
    {
        if (libraryRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.lib != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            libraryRoot.SelectUnitDetail(ucc.monsterJoin);
        }
    }

    /// <summary>
    /// False for a null join or one without mst; otherwise UtilityGame.IsUseLibrary decides by
    /// mst.index.
    /// </summary>
    protected bool CheckFilter(MonsterJoin mj)
    {
        bool isMjEnable = false;
        if (mj != null && mj.mst != null)
        {
            isMjEnable = UtilityGame.IsUseLibrary(mj.mst.index);
        }
        return isMjEnable;
    }

    /// <summary>
    /// The card label follows the sort: Spirit, Skill and Body share the Attack label, and Rare,
    /// CardNo and any unknown value show the card number. The button is enabled only when
    /// lib.getState is above zero.
    /// </summary>
    protected void CardBaseSetting(ref CardObjBase cardBase)
    {
        UICardControll ucc = cardBase.uiCardControll;
        if (ucc != null)
        {
            ucc.SetViewMode(UICardControll.ViewMode.Library);

            switch (this.NowSortType)
            {
                case SortType.HP:
                    ucc.LabelParam = UICardControll.LabelParamEnum.HP;
                    break;
                case SortType.Spirit:
                case SortType.Skill:
                case SortType.Body:
                    ucc.LabelParam = UICardControll.LabelParamEnum.Attack;
                    break;
                case SortType.FriendPower:
                    ucc.LabelParam = UICardControll.LabelParamEnum.FriendPower;
                    break;
                default:
                case SortType.Rare:
                case SortType.CardNo:
                    ucc.LabelParam = UICardControll.LabelParamEnum.CardNo;
                    break;
            }

            MonsterJoin mj = cardBase.monsterJoin;
            bool isEnable = false;
            if (mj != null && mj.mst != null && mj.lib != null)
            {
                isEnable = mj.lib.getState > 0;
            }

            ucc.SetButtonEnable(isEnable);
        }
    }

    /// <summary>
    /// An out-of-range int matches no enum member, so it sorts by book id and labels cards with
    /// CardNo, as the default cases do.
    /// </summary>
    protected void SortList(int type)
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        mSortType = (SortType)type;
        SortAndFilterHavingCardInfo();
    }

    /// <summary>
    /// A shorter array is ignored, with no change and no refresh, though the sound still plays.
    /// Entries past the flag count are ignored.
    /// </summary>
    protected void FilterList(bool[] flags)
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        if (mFilterFlag.Count <= flags.Length)
        {
            for (int i = 0; i < mFilterFlag.Count; i++)
            {
                mFilterFlag[i] = flags[i];
            }
            SortAndFilterHavingCardInfo();
        }
    }


    /// <summary>
    /// Short scroll sprites start hidden while the short area is activated; SetScrollArea later
    /// settles which set is shown.
    /// </summary>
    protected override void awakeControll()
    {
        base.awakeControll();

        scrollBar = getWidgetContainer<UIScrollBar>("Scroll Bar");
        sbBG = getWidget<UISprite>("Background");
        sbBG_short = getWidget<UISprite>("Background_short");
        sbFG = getWidget<UISprite>("Foreground");
        sbFG_short = getWidget<UISprite>("Foreground_short");

        NGUITools.SetActive(sbBG_short.gameObject, false);
        NGUITools.SetActive(sbFG_short.gameObject, false);

        uiPanelArea = this.getWidget<UIWidget>("area");
        uiPanelAreaShort = this.getWidget<UIWidget>("area_short");
        NGUITools.SetActive(uiPanelAreaShort.gameObject, true);

        TopLeft = findMonoBehaviour<UIAnchor>("TopLeft");
        BottomRight = findMonoBehaviour<UIAnchor>("BottomRight");
        DragCamera_default_pos = findTransform("DragCamera_default_pos");
        DragCamera_short_pos = findTransform("DragCamera_short_pos");

        mFilterFlag = new List<bool>();
        foreach (FilterFlag type in System.Enum.GetValues(typeof(FilterFlag)))
        {
            mFilterFlag.Add(true);
        }
        mSortType = SortType.CardNo;
    }

    protected override void startControll()
    {
        base.startControll();

        // The grid objects are parented under this component's own GameObject.
        gridGobj = gameObject;
    }

    protected override void updateControll()
    {
        base.updateControll();
    }

    protected override void destroyControll()
    {
        base.destroyControll();
    }

    /// <summary>
    /// HP, FriendPower (chara_mini_ap1) and Rare sort in descending order. CardNo and unknown types
    /// sort in ascending order of chara_book_id parsed as int, which throws on non-numeric ids. The
    /// element sorts go through List.Sort with SortMonsterData.
    /// </summary>
    IEnumerable<MonsterJoin> SortMonsterJoin(IEnumerable<MonsterJoin> mjs, SortType type)
    {
        switch (type)
        {
            case SortType.HP:
                return mjs.OrderByDescending((MonsterJoin c) => { return c.mst.chara_mini_hp; });
            case SortType.FriendPower:
                return mjs.OrderByDescending((MonsterJoin c) => { return c.mst.chara_mini_ap1; });
            case SortType.Rare:
                return mjs.OrderByDescending((MonsterJoin c) => { return c.mst.chara_rare; });

            case SortType.CardNo:
                return mjs.OrderBy((MonsterJoin c) => { return int.Parse(c.mst.chara_book_id); });
            case SortType.Spirit:
            case SortType.Skill:
            case SortType.Body:
                List<MonsterJoin> jlist = mjs.ToList();
                // The comparer is static and reads the sort type from this static field, so it
                // must be set right before Sort and is shared by all instances.
                sortType = type;
                jlist.Sort(SortMonsterData);
                mjs = jlist;
                return mjs;

            default:
                return mjs.OrderBy((MonsterJoin c) => { return int.Parse(c.mst.chara_book_id); });
        }
    }

    public static SortType sortType;
    /// <summary>
    /// Cards of the chosen element come first and are ordered by chara_mini_atk, highest first;
    /// other cards follow by chara_element value, highest first. Ties go to higher rarity, then
    /// lower book id. For example, two Spirit cards with atk 100 each and rarity 4 and 3 put the
    /// rarity 4 card first; with equal rarity, book id 7 comes before 12. Any other sort type
    /// leaves both values at -1, so only rarity and book id decide.
    /// </summary>
    static int SortMonsterData(MonsterJoin a, MonsterJoin b)
    {  
        bool sort_flag = true;
        int a_sort_value = -1;
        int b_sort_value = -1;

        // bookIDソート用
        int rareValue_a = a.mst.chara_rare;                 // レア度
        int rareValue_b = b.mst.chara_rare;                 // レア度
        int bookValue_a = int.Parse(a.mst.chara_book_id);   // book_id
        int bookValue_b = int.Parse(b.mst.chara_book_id);   // book_id

        switch (sortType)
        {
            case SortType.Spirit:
                if (a.mst.chara_element == (int)ChrDefine.eElement.SPIRIT && b.mst.chara_element != (int)ChrDefine.eElement.SPIRIT)
                {
                    return -1;
                }
                else if (a.mst.chara_element != (int)ChrDefine.eElement.SPIRIT && b.mst.chara_element == (int)ChrDefine.eElement.SPIRIT)
                {
                    return 1;
                }
                else if (a.mst.chara_element == (int)ChrDefine.eElement.SPIRIT && b.mst.chara_element == (int)ChrDefine.eElement.SPIRIT)
                {
                    a_sort_value = a.mst.chara_mini_atk;
                    b_sort_value = b.mst.chara_mini_atk;
                }
                else
                {
                    a_sort_value = a.mst.chara_element;
                    b_sort_value = b.mst.chara_element;
                }
                break;
            case SortType.Skill:
                if (a.mst.chara_element == (int)ChrDefine.eElement.SKILL && b.mst.chara_element != (int)ChrDefine.eElement.SKILL)
                {
                    return -1;
                }
                else if (a.mst.chara_element != (int)ChrDefine.eElement.SKILL && b.mst.chara_element == (int)ChrDefine.eElement.SKILL)
                {
                    return 1;
                }
                else if (a.mst.chara_element == (int)ChrDefine.eElement.SKILL && b.mst.chara_element == (int)ChrDefine.eElement.SKILL)
                {
                    a_sort_value = a.mst.chara_mini_atk;
                    b_sort_value = b.mst.chara_mini_atk;
                }
                else
                {
                    a_sort_value = a.mst.chara_element;
                    b_sort_value = b.mst.chara_element;
                }
                break;
            case SortType.Body:
                if (a.mst.chara_element == (int)ChrDefine.eElement.BODY && b.mst.chara_element != (int)ChrDefine.eElement.BODY)
                {
                    return -1;
                }
                else if (a.mst.chara_element != (int)ChrDefine.eElement.BODY && b.mst.chara_element == (int)ChrDefine.eElement.BODY)
                {
                    return 1;
                }
                else if (a.mst.chara_element == (int)ChrDefine.eElement.BODY && b.mst.chara_element == (int)ChrDefine.eElement.BODY)
                {
                    a_sort_value = a.mst.chara_mini_atk;
                    b_sort_value = b.mst.chara_mini_atk;
                }
                else
                {
                    a_sort_value = a.mst.chara_element;
                    b_sort_value = b.mst.chara_element;
                }
                break;
            default:
                break;
        }

        if (a_sort_value < b_sort_value)
        {
            return 1;
        }
        else if (a_sort_value > b_sort_value)
        {
            return -1;
        }
        else
        {
            if (sort_flag)
            {
                if (rareValue_a < rareValue_b)
                {
                    return 1;
                }
                else if (rareValue_a > rareValue_b)
                {
                    return -1;
                }

                if (bookValue_a > bookValue_b)
                {
                    return 1;
                }
                else if (bookValue_a < bookValue_b)
                {
                    return -1;
                }
            }
            else
            {
                return 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// Deferred: the flags array is read each time the result is enumerated.
    /// </summary>
    IEnumerable<MonsterJoin> FilterMonsterJoin(IEnumerable<MonsterJoin> mjs, bool[] flags)
    {
        return mjs.Where((MonsterJoin c) => { return this.FilterMonsterJoin(c, flags); });
    }

    /// <summary>
    /// A join passes only when CheckFilter accepts it and both its element flag and its rarity flag
    /// are on. Other elements and rarities outside 1 to 5 are always excluded. For example, a SKILL
    /// card of rarity 3 with flags[1] on and flags[5] off is dropped. flags needs at least 8
    /// entries.
    /// </summary>
    bool FilterMonsterJoin(MonsterJoin mj, bool[] flags)
    {
        bool isMjEnable = CheckFilter(mj);
        bool isCharaElement = false;
        bool isCharaRare = false;
        if (isMjEnable)
        {
            switch ((ChrDefine.eElement)mj.mst.chara_element)
            {
                default:
                    isCharaElement = false;
                    break;
                case ChrDefine.eElement.SPIRIT:
                    isCharaElement = flags[0];
                    break;
                case ChrDefine.eElement.SKILL:
                    isCharaElement = flags[1];
                    break;
                case ChrDefine.eElement.BODY:
                    isCharaElement = flags[2];
                    break;
            }
        }

        if (isMjEnable)
        {
            switch (mj.mst.chara_rare)
            {
                default:
                    isCharaRare = false;
                    break;
                case 1:
                    isCharaRare = flags[3];
                    break;
                case 2:
                    isCharaRare = flags[4];
                    break;
                case 3:
                    isCharaRare = flags[5];
                    break;
                case 4:
                    isCharaRare = flags[6];
                    break;
                case 5:
                    isCharaRare = flags[7];
                    break;
            }
        }

        return isMjEnable && isCharaElement && isCharaRare;
    }
}
