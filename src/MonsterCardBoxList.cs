/*
 * Card list for the card box screen that shows either character cards or item cards, depending on
 * the static MonsterLibraryMode.m_IsItemMode flag. CheckFilter picks which entries enter the list
 * for the current mode. CardBaseSetting marks each card whose inventory id is in
 * DeckUseInventoryIds. Clicks and long presses go to the MonsterCardBox registered through
 * SetReceiver. UpdateListExtra picks the character or item refresh, and isUpdateEnable stays false
 * while either refresh flag is cleared.
 */
using System.Linq;
using UnityEngine;

public partial class MonsterCardBoxList : TrnMonsterListBase
{
    public enum ViewSubMode
    {
        CharaMode,
        ItemMode
    }
    struct ItemListData
    {
        public MonsterJoin mj;
        public int num;
    }
    MonsterCardBox cardboxRoot = null;
    ViewSubMode _subMode = ViewSubMode.CharaMode;
    public ViewSubMode subMode { get{ return _subMode; } set{ _subMode = value; } }
    /// <summary>
    /// Starts true so that isUpdateEnable can report idle before any item refresh.
    /// UpdateHavingItemInfo clears it just before starting its coroutine.
    /// </summary>
    private bool isUpdateHavingItemEnd = true;

    public MonsterCardBoxList()
    {

    }

    public void SetView(bool flag)
    {

    }

    public void SetReceiver(MonsterCardBox root)
    {
        cardboxRoot = root;
    }

    public void UpdateListExtra(Object prefabCard)
    {
        if( MonsterLibraryMode.m_IsItemMode )
        {
            UpdateHavingItemInfo(prefabCard);
        }
        else
        {
            UpdateHavingCardInfo(prefabCard);
        }
    }

    public bool isUpdateEnable()
    {
        // Both the card flag and the item flag must be set, so a refresh in progress in either
        // mode blocks a new update.
        return (isUpdateHavingCardEnd == true && isUpdateHavingItemEnd == true);
    }

    /// <summary>
    /// A join without master data counts as no match instead of throwing. Otherwise the result is
    /// true only when card_type equals the enum's integer value.
    /// </summary>
    private bool CheckCardType(MonsterJoin mj, ChrDefine.eCardType type)
    {
        if (mj.mst != null && mj.mst.card_type == (int)type)
            return true;

        return false;
    }

    protected override void awakeControll()
    {
        base.awakeControll();
    }

    protected override void startControll()
    {
        base.startControll();
    }
    
    protected override  void updateControll()
    {
        base.updateControll();
    }

    protected override void destroyControll()
    {
        base.destroyControll();
    }

    /// <summary>
    /// Entries lacking a MonsterJoin or its trn are ignored with no sound, so only owned cards open
    /// the detail view.
    /// </summary>
    protected override void OnCardClick(UICardControll ucc)
    {
        if (cardboxRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.trn != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            cardboxRoot.SelectUnitDetail(ucc.monsterJoin);
        }
    }

    protected override void OnCardLongPress(UICardControll ucc)
    {
        // Same as a click: a long press plays the accept sound and opens the same unit detail.
        if (cardboxRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.trn != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            cardboxRoot.SelectUnitDetail(ucc.monsterJoin);
        }
    }

    /// <summary>
    /// A null join or missing master data is always excluded. Character mode accepts normal card
    /// types plus ProofOfVictory, and item mode accepts only Item cards.
    /// </summary>
    protected override bool CheckFilter(MonsterJoin mj)
    {
        bool add = false;
        if (mj != null && mj.mst != null)
        {
            if (MonsterLibraryMode.m_IsItemMode == false)
            {
                add = UtilityGame.IsCardTypeNormal(mj.mst.card_type) || (mj.mst.card_type == (int)ChrDefine.eCardType.ProofOfVictory);
            }
            else
            {
                add = mj.mst.card_type == ((int)ChrDefine.eCardType.Item);
            }
        }

        return add;
    }

    protected override void CardBaseSetting(ref CardObjBase cardBase)
    {
        base.CardBaseSetting(ref cardBase);

        MonsterJoin monsterJoin = cardBase.monsterJoin;
        // The flag is assigned even when false, so a reused card object clears any earlier in-deck
        // mark.
        bool UseFlag = false;
        if( null != monsterJoin && null != monsterJoin.mst && null != monsterJoin.trn )
        {
            UseFlag = DeckUseInventoryIds.Contains( monsterJoin.trn.userInventoryId );
        }
        
        UICardControll uiCardControll = cardBase.uiCardControll;
        if( null != uiCardControll )
        {
            uiCardControll.Use = UseFlag;
        }
    }

    protected virtual void FilterList(bool[] flags)
    {
        base.FilterList(flags);
    }

    protected void UpdateHavingItemInfo(Object prefabCard)
    {
        if (draggableCamera != null)
        {
            Camera camera = draggableCamera.camera;
            if (camera != null)
            {
                camera.transform.localPosition = DragCamera_reset_pos;
            }
        }
        // Every card's view is hidden, and only the base of the first row stays visible. For
        // example, with maxPerLine 5, IndexNo 0 to 4 remain shown and 5 onward are hidden.
        itemBases.ForEach(obj=>{
            CardObjBase cardObjBase = obj as CardObjBase;
            cardObjBase.SetCardView(false);

            if (obj.IndexNo < uiGrid.maxPerLine)
            {
                obj.baseVisible = true;
            }
            else
            {
                obj.baseVisible = false;
            }
        });

        // Cleared before the coroutine starts so that isUpdateEnable returns false immediately.
        isUpdateHavingItemEnd = false;
        StartCoroutine(updateHavingItem(prefabCard));
    }
}
