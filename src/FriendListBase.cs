/*
 * Shared base for friend list screens, generic over the row type T. Prefabs arrive through the
 * Attach_ handlers, each of which stores the gameObject carried by its telegram, and the IsReady
 * properties let a subclass wait until they are set. CreateListItem clones a hidden item_00
 * template into the grid and gives each clone its card icons, while SortList, SettingList and
 * ResettingList are left for the subclass to fill. Sorting goes through a FriendSortDialog created
 * on first use, and grid layout runs in a coroutine that lifts the panel's static flag while the
 * widgets move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendListBase<T> : UIControllBase where T: FriendItemBase
{
    protected NormalCardDetail normalCardDetail;
    protected CardUpWindow cardUpWindow;
    protected UnityEngine.Object prefabNormalCardDetail;
    protected UnityEngine.Object prefabCardUp;
    private GameObject prefabSortDialog;
    private GameObject prefabSortScroll;
    private GameObject prefabSortButton;
    protected GameObject prefabDetail;
    protected GameObject prefabSkillWin;
    protected GameObject prefabCard;
    protected GameObject prefabCardSub;
    private GameObject itemOrigin;
    private GameObject btn_sort;
    private UIPanel listPanel;
    private UIGrid listGrid;
    protected UILabel Label_num;
    protected List<T> items;
    private FriendSortDialog sortDialog;
    protected FriendSortType nowSortType;
    private bool gridRepositionFinish;
    protected bool m_InitFlg;

    protected virtual void SetDetailView(DetailMode mode)
    {
    }

    public void SelectUnitDetail(MonsterJoin mj)
    {
        // Only cards with a master record and a normal card type open the detail view; anything
        // else is ignored. SetDetailView runs before monsterJoin is set, so the subclass switches
        // mode first.
        if (((mj != null) && (mj.mst != null)) && UtilityGame.IsCardTypeNormal(mj.mst.card_type))
        {
            this.SetDetailView(DetailMode.Normal);
            this.normalCardDetail.monsterJoin = mj;
        }
    }

    protected bool IsReadyDialogPrefab
    {
        get
        {
            return ((this.prefabSortDialog && this.prefabSortScroll) && this.prefabSortButton);
        }
    }

    protected bool IsReadyDetailPrefab
    {
        get
        {
            return this.prefabDetail;
        }
    }

    protected bool IsReadyListPrefab
    {
        get
        {
            return (this.prefabCard && this.prefabCardSub);
        }
    }

    public FriendUnitDetail CreateDetail(TrnMonster trnMonster)
    {
        if (this.prefabDetail)
        {
            UnityEngine.GameObject target = UnityEngine.Object.Instantiate(this.prefabDetail) as UnityEngine.GameObject;
            // The detail is placed beside the list under the same parent and is told which object
            // to return to, and the list object is hidden while the detail shows. Returns null
            // when there is no detail prefab.
            SetParent(target, base.transform.parent);
            FriendUnitDetail detail = target.AddComponent<FriendUnitDetail>();
            detail.SetTrnMonster(trnMonster);
            detail.SetBackObject(base.gameObject);
            detail.SetPrefabSkillWin(this.prefabSkillWin);
            NGUITools.SetActive(base.gameObject, false);
            return detail;
        }
        return null;
    }

    public bool GetIsActiveDialog()
    {
        // Reads a static flag, so it reports any open sort dialog, not only this screen's.
        return FriendSortDialog.IsActiveDialog;
    }

    public void OnCloseDialog()
    {
        // Expects OnSortButton to have created the sort dialog.
        this.sortDialog.onCloseButton();
    }

    private void OnSortButton() {
        // The dialog is built once from the three sort prefabs and kept as a child of this object
        // for later opens.
        if (this.sortDialog == null) {
            this.sortDialog = FriendSortDialog.CreateSortDialog(this.prefabSortDialog, this.prefabSortScroll, this.prefabSortButton);
            SetParent(this.sortDialog.gameObject, base.gameObject);
        }
        if (this.sortDialog != null) {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            // Opens with this object as the receiver and the current sort type as its int value.
            this.sortDialog.OpenDialog(base.gameObject, (int) this.nowSortType, null);
        }
    }

    private void Sort(int sorttype)
    {
        // The int must match a FriendSortType value, so 3 means UnitHP; the list is then re-sorted
        // and the rows refilled.
        this.nowSortType = (FriendSortType) sorttype;
        this.SortList();
        this.SettingList();
    }

    private void UIPanelStatic(bool value)
    {
        this.listPanel.widgetsAreStatic = value;
    }

    private void UIReposition()
    {
        this.listGrid.sorted = true;
        this.gridRepositionFinish = false;
        this.listGrid.onReposition = new UIGrid.OnReposition(this.OnRepositionGrid);
        this.listGrid.repositionNow = true;
    }

    private void OnRepositionGrid()
    {
        this.gridRepositionFinish = true;
    }

    private void refreshUIPanelStatic()
    {
        base.StartCoroutine(this.RepositionCoroutine());
    }

    private IEnumerator RepositionCoroutine()
    {
        // NGUI does not check static widgets for movement. So the flag is cleared, a frame passes
        // and the grid is sorted and repositioned. The loop then waits for the grid's onReposition
        // callback, and one more frame passes before the panel is made static again.
        this.UIPanelStatic(false);
        yield return 0;
        this.UIReposition();
        yield return 0;
        while (!this.gridRepositionFinish)
        {
            yield return 0;
        }
        yield return 0;
        this.UIPanelStatic(true);
    }

    protected void Attach_DetailPrefab(VALVORIASendMessageTelegram arg)
    {
        this.prefabDetail = arg.gameObject;
    }

    protected void Attach_CardPrefab(VALVORIASendMessageTelegram arg)
    {
        this.prefabCard = arg.gameObject;
    }

    protected void Attach_CardSubPrefab(VALVORIASendMessageTelegram arg)
    {
        this.prefabCardSub = arg.gameObject;
    }

    protected void Attach_SortDialog(VALVORIASendMessageTelegram arg)
    {
        this.prefabSortDialog = arg.gameObject;
    }

    protected void Attach_SortScroll(VALVORIASendMessageTelegram arg)
    {
        this.prefabSortScroll = arg.gameObject;
    }

    protected void Attach_SortButton(VALVORIASendMessageTelegram arg)
    {
        this.prefabSortButton = arg.gameObject;
    }

    private void Attach_SkillWinPrefab(VALVORIASendMessageTelegram arg)
    {
        this.prefabSkillWin = arg.gameObject;
    }

    private void Attach_NormalCardDetailPrefab(VALVORIASendMessageTelegram arg)
    {
        this.prefabNormalCardDetail = arg.gameObject;
    }

    private void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg)
    {
        this.prefabCardUp = arg.gameObject;
    }

    protected void CreateListItem(int num)
    {
        // Counting starts from the current row count, so only missing rows are made. With 4 rows
        // and num 6 it makes item_0004 and item_0005, and a smaller num makes nothing.
        for (int i = this.items.Count; i < num; i++)
        {
            GameObject child = Instantiate(this.itemOrigin) as GameObject;
            child.name = $"item_{i:0000}";
            SetParent(child, this.listGrid.gameObject);
            NGUITools.SetActive(child, true);
            var item = child.AddComponent<T>();
            // Slot 0 gets the leader card prefab and slot 1 the sub-leader prefab.
            item.CreateIcon(this.prefabCard);
            item.CreateIcon(this.prefabCardSub, 1);
            this.items.Add(item);
            this.refreshUIPanelStatic();
        }
    }

    protected void ClearItemAll()
    {
        // Destroys the objects and empties the items list.
        this.items.ForEach(obj => UnityEngine.GameObject.Destroy(obj.gameObject));
        this.items.Clear();
    }

    protected virtual void SortList()
    {
    }

    protected virtual void SettingList()
    {
    }

    protected virtual void ResettingList()
    {
    }

    protected override void awakeControll()
    {
        this.items = new List<T>();
        Transform target = this.getWidgetContainerTransform<UIButton>("btn_sort");
        if (target)
        {
            this.btn_sort = target.gameObject;
            AddEventTrigger(this.btn_sort, this, "OnSortButton", "onClick");
        }
        target = this.getWidgetContainerTransform<UIButton>("item_00");
        if (target)
        {
            this.itemOrigin = target.gameObject;
            // The template row is hidden and serves only as the clone source.
            NGUITools.SetActive(this.itemOrigin, false);
        }
        this.Label_num = this.getWidget<UILabel>("Label_num");
        target = this.findObject<Transform>("scroll_view");
        if (target)
        {
            this.listPanel = target.GetComponentInChildren<UIPanel>();
            this.listGrid = target.GetComponentInChildren<UIGrid>();
        }
        // New screens start sorted by play time.
        this.nowSortType = FriendSortType.PlayTime;
        this.m_InitFlg = false;
    }

    protected override void destroyControll()
    {
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
    }

    public enum DetailMode
    {
        Normal = 0,
    }

    public enum FriendSortType
    {
        PlayTime = 0,
        UnitLevel = 1,
        UnitAttribute = 2,
        UnitHP = 3,
        UnitAttack = 4,
    }
}
