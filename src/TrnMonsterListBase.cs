using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Grid of the player's own cards, shared by the card box, team, strengthening, limit break and
/// sale lists. It lists every owned card that passes CheckFilter and the filter flags, in the
/// chosen sort order, and reuses its card slots when the list is refreshed, sorted or filtered.
/// Subclasses decide which cards belong (CheckFilter), how each card looks (CardBaseSetting) and
/// what a tap does (OnCardClick / OnCardLongPress).
/// </summary>
public class TrnMonsterListBase : ListGridControll
{
	/// <summary>
	/// Same order as the flags read in FilterMonsterJoin: 0 to 2 the elements, 3 to 7 rarity 1 to 5.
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

	public enum ScrollArea
	{
		Normal,
		Short,
	}

	/// <summary>
	/// CreateDate is the order the cards were got in (newest first).
	/// </summary>
	public enum SortType
	{
		Level = 0,
		HP,
		Spirit,
		Skill,
		Body,
		FriendPower,
		Rare,
		CreateDate,
		CardNo,
	}

	/// <summary>
	/// One label per SortType in enum order; a value with no entry in sort_button shows its name.
	/// </summary>
	public static string[] SortButtonText
	{
		get { return ButtonTexts(typeof(SortType), MstDefinesGetter.GetCommon().sort_button); }
	}

	/// <summary>
	/// One label per FilterFlag in enum order; a value with no entry in filter_button shows its name.
	/// </summary>
	public static string[] FilterToggleText
	{
		get { return ButtonTexts(typeof(FilterFlag), MstDefinesGetter.GetCommon().filter_button); }
	}

	static string[] ButtonTexts(System.Type enumType, Dictionary<string, string> texts)
	{
		List<string> names = new List<string>();
		foreach (object obj in System.Enum.GetValues(enumType))
		{
			names.Add(texts.ContainsKey(obj.ToString()) ? texts[obj.ToString()] : obj.ToString());
		}
		return names.ToArray();
	}

	public SortType NowSortType
	{
		get { return mSortType; }
	}

	/// <summary>
	/// A copy; FilterList applies new flags.
	/// </summary>
	public bool[] FilterFlags
	{
		get { return mFilterFlag.ToArray(); }
	}

	private SortType mSortType = SortType.CreateDate;
	private List<bool> mFilterFlag;
	private UnityEngine.Object mPrefabCard;

	protected UIScrollBar scrollBar;
	protected UISprite sbBG;
	protected UISprite sbBG_short;
	protected UISprite sbFG;
	protected UISprite sbFG_short;

	protected UIWidget uiPanelArea;
	protected UIWidget uiPanelAreaShort;
	protected UIAnchor TopLeft;
	protected UIAnchor BottomRight;

	protected Bounds boundsArea;
	protected Bounds boundsAreaShort;

	protected Transform DragCamera_default_pos;
	protected Transform DragCamera_short_pos;
	protected Vector3 DragCamera_reset_pos;

	/// <summary>
	/// False while the cards are being (re)filled; taps and updates wait for it.
	/// </summary>
	protected bool isUpdateHavingCardEnd = true;

	/// <summary>
	/// Builds the grid, picks the scroll area and fills it with the owned cards.
	/// </summary>
	public void CreateList(UnityEngine.Object prefabCard, ScrollArea area = ScrollArea.Normal)
	{
		InitListObject(prefabCard);
		SetScrollArea(area);
		if (uiGrid)
		{
			UpdateHavingCardInfo(prefabCard);
		}
	}

	/// <summary>
	/// Refills the list from the cards held now (after a reload, or on entering the screen again).
	/// </summary>
	public void UpdateList(UnityEngine.Object prefabCard)
	{
		UpdateHavingCardInfo(prefabCard);
	}

	/// <summary>
	/// Scrolls the list back to its top; the cards stay as they are.
	/// </summary>
	public void ResetList()
	{
		resetdraggableCameraPos();
	}

	/// <summary>
	/// Turns every filter back on and the sort back to the default; the list shows it on its next
	/// update.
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
		mSortType = SortType.CreateDate;
	}

	/// <summary>
	/// Shows a changed lock on every card: the cards are drawn again from their data.
	/// </summary>
	public virtual void UpdateCardFavorite()
	{
		itemBases.ForEach((ItemObjBase obj) =>
		{
			CardObjBase cardBase = obj as CardObjBase;
			if (cardBase != null && cardBase.monsterJoin != null)
			{
				cardBase.monsterJoinNotUpdateNew = cardBase.monsterJoin;
				CardBaseSetting(ref cardBase);
			}
		});
	}

	/// <summary>
	/// Shows a cleared "new" flag on every card.
	/// </summary>
	public virtual void UpdateCardNewFlag()
	{
		itemBases.ForEach((ItemObjBase obj) =>
		{
			CardObjBase cardBase = obj as CardObjBase;
			if (cardBase != null && cardBase.monsterJoin != null)
			{
				cardBase.monsterJoin = cardBase.monsterJoin;
				CardBaseSetting(ref cardBase);
			}
		});
	}

	/// <summary>
	/// The owned cards this list shows: those passing CheckFilter and the filter flags, sorted.
	/// </summary>
	protected virtual IEnumerable<MonsterJoin> ListJoins()
	{
		IEnumerable<MonsterJoin> mjs = MonsterManager.JoinOfHaving().Where((MonsterJoin c) => { return FilterMonsterJoin(c, mFilterFlag); });
		return SortMonsterJoin(mjs.ToList(), mSortType);
	}

	/// <summary>
	/// Refills the card slots in list order, making slots only when the list grew; slots past its
	/// end are hidden.
	/// </summary>
	protected void UpdateHavingCardInfo(UnityEngine.Object prefabCard)
	{
		if (prefabCard != null)
		{
			mPrefabCard = prefabCard;
		}
		resetdraggableCameraPos();
		isUpdateHavingCardEnd = false;
		StartCoroutine(updateHavingCard(mPrefabCard));
	}

	IEnumerator updateHavingCard(UnityEngine.Object prefabCard)
	{
		int maxPerLine = GridMaxPerLine;
		if (maxPerLine <= 0)
		{
			maxPerLine = 10;
		}
		List<MonsterJoin> mjs = ListJoins().ToList();
		int lastLine = Mathf.Max(mjs.Count - maxPerLine, 0);
		setScrollBar((mjs.Count - 1) / maxPerLine);

		int count = 0;
		foreach (var mj in mjs)
		{
			CardObjBase cardbase = count < itemBases.Count ? itemBases[count] as CardObjBase : AddCard(count, prefabCard);
			if (cardbase != null)
			{
				cardbase.monsterJoin = mj;
				CardBaseSetting(ref cardbase);
			}
			count++;
			if (count % maxPerLine == 0)
			{
				ReqGridReposition();
				yield return mj;
			}
		}

		itemBases.ForEach(delegate (ItemObjBase obj)
		{
			CardObjBase cardbase = obj as CardObjBase;
			cardbase.SetCardView(obj.IndexNo < mjs.Count);
			obj.baseVisible = obj.IndexNo < maxPerLine || (lastLine < obj.IndexNo && obj.IndexNo < mjs.Count);
		});

		isUpdateHavingCardEnd = true;
		ReqGridReposition();
		resetdraggableCameraPos();
	}

	protected CardObjBase AddCard(int index, UnityEngine.Object prefabCard)
	{
		CardObjBase cardbase = AddItemBase<CardObjBase>(index);
		if (cardbase != null && prefabCard != null)
		{
			cardbase.uiCardControll = CreateCard(prefabCard);
			cardbase.gameObject.layer = uiGrid.gameObject.layer;
			NGUITools.SetChildLayer(cardbase.transform, uiGrid.gameObject.layer);
			NGUITools.SetChildLayer(cardbase.uiCardControll.transform, uiGrid.gameObject.layer);
		}
		return cardbase;
	}

	/// <summary>
	/// Each card reports taps to OnCardClick and OnCardLongPress on this object by name.
	/// </summary>
	UICardControll CreateCard(UnityEngine.Object prefabCard)
	{
		GameObject go = Instantiate(prefabCard) as GameObject;
		go.name = prefabCard.name;
		UICardControll ucc = go.AddComponent<UICardControll>();
		ucc.SetButtonMethod(gameObject, "OnCardClick", "OnCardLongPress");

		UIDragCamera uiDragecamera = go.GetComponentInChildren<UIDragCamera>();
		if (uiDragecamera != null)
		{
			uiDragecamera.draggableCamera = draggableCamera;
		}
		return ucc;
	}

	void resetdraggableCameraPos()
	{
		if (draggableCamera != null && draggableCamera.camera != null)
		{
			draggableCamera.camera.transform.localPosition = DragCamera_reset_pos;
		}
	}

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
			// A copy of the card is made only to measure the grid cell.
			GameObject go = Instantiate(prefabCard) as GameObject;
			if (go)
			{
				ItemFrameSize = NGUIMath.CalculateAbsoluteWidgetBounds(go.transform).size;
				Destroy(go);
			}
		}
		if (DragCamera_default_pos != null)
		{
			DragCamera_reset_pos = DragCamera_default_pos.localPosition;
		}
		else if (draggableCamera != null && draggableCamera.camera != null)
		{
			DragCamera_reset_pos = draggableCamera.camera.transform.localPosition;
		}
	}

	/// <summary>
	/// Switches between the normal and the short scroll layout (scrollbar sprites, anchors, panel
	/// bounds and the camera's reset position).
	/// </summary>
	protected void SetScrollArea(ScrollArea mode)
	{
		bool isShort = mode == ScrollArea.Short;
		if (scrollBar != null)
		{
			NGUITools.SetActive(sbBG.gameObject, !isShort);
			NGUITools.SetActive(sbFG.gameObject, !isShort);
			NGUITools.SetActive(sbBG_short.gameObject, isShort);
			NGUITools.SetActive(sbFG_short.gameObject, isShort);
			scrollBar.backgroundWidget = isShort ? sbBG_short : sbBG;
			scrollBar.foregroundWidget = isShort ? sbFG_short : sbFG;
			scrollBar.SendMessage("OnStart");
		}
		if (uiPanelArea != null)
		{
			UIWidget area = isShort ? uiPanelAreaShort : uiPanelArea;
			if (TopLeft != null)
			{
				TopLeft.container = area.gameObject;
			}
			if (BottomRight != null)
			{
				BottomRight.container = area.gameObject;
			}
			if (scrollBarCtrl != null)
			{
				scrollBarCtrl.ChangeScrollArea(isShort ? boundsAreaShort : boundsArea, ref uiGridPanel);
			}
			NGUITools.SetActive(uiPanelArea.gameObject, !isShort);
		}
		Transform pos = isShort ? DragCamera_short_pos : DragCamera_default_pos;
		if (pos != null)
		{
			DragCamera_reset_pos = pos.localPosition;
		}
	}

	protected virtual void OnCardClick(UICardControll ucc)
	{
	}

	protected virtual void OnCardLongPress(UICardControll ucc)
	{
	}

	/// <summary>
	/// Owned cards with master data; subclasses narrow it down.
	/// </summary>
	protected virtual bool CheckFilter(MonsterJoin mj)
	{
		return mj != null && mj.mst != null && mj.trn != null;
	}

	/// <summary>
	/// The card's label follows the sort, so the player sees the value sorted by; every card starts
	/// enabled.
	/// </summary>
	protected virtual void CardBaseSetting(ref CardObjBase cardBase)
	{
		UICardControll ucc = cardBase.uiCardControll;
		if (ucc == null)
		{
			return;
		}
		switch (mSortType)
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
			case SortType.CardNo:
				ucc.LabelParam = UICardControll.LabelParamEnum.CardNo;
				break;
			default:
				ucc.LabelParam = UICardControll.LabelParamEnum.Level;
				break;
		}
		ucc.SetButtonEnable(true);
	}

	/// <summary>
	/// Sent by the sort dialog with the index of the pressed button (a SortType; -1 = none).
	/// </summary>
	protected virtual void SortList(int type)
	{
		if (type < 0)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		mSortType = (SortType)type;
		UpdateHavingCardInfo(null);
	}

	/// <summary>
	/// Sent by the filter dialog with one flag per FilterFlag; a shorter array is ignored.
	/// </summary>
	protected virtual void FilterList(bool[] flags)
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if (mFilterFlag.Count <= flags.Length)
		{
			for (int i = 0; i < mFilterFlag.Count; i++)
			{
				mFilterFlag[i] = flags[i];
			}
			UpdateHavingCardInfo(null);
		}
	}

	/// <summary>
	/// A card passes when CheckFilter keeps it and the flags of its element and its rarity are on;
	/// other elements and rarities are kept only while every flag is on.
	/// </summary>
	bool FilterMonsterJoin(MonsterJoin mj, List<bool> flags)
	{
		if (!CheckFilter(mj))
		{
			return false;
		}
		if (flags.All(c => c))
		{
			return true;
		}
		bool isElement = false;
		switch ((ChrDefine.eElement)mj.mst.chara_element)
		{
			case ChrDefine.eElement.SPIRIT: isElement = flags[0]; break;
			case ChrDefine.eElement.SKILL: isElement = flags[1]; break;
			case ChrDefine.eElement.BODY: isElement = flags[2]; break;
		}
		bool isRare = 1 <= mj.mst.chara_rare && mj.mst.chara_rare <= 5 && flags[2 + mj.mst.chara_rare];
		return isElement && isRare;
	}

	/// <summary>
	/// Level, HP, attack, friend power and rarity go high to low, the card number low to high and
	/// CreateDate newest first; an element sort puts that element first. Ties go to rarity (high
	/// first), then card number, then the newest card.
	/// </summary>
	static IEnumerable<MonsterJoin> SortMonsterJoin(List<MonsterJoin> mjs, SortType type)
	{
		IOrderedEnumerable<MonsterJoin> sorted;
		switch (type)
		{
			case SortType.Level:
				sorted = mjs.OrderByDescending(c => c.trn.level);
				break;
			case SortType.HP:
				sorted = mjs.OrderByDescending(c => c.trn.hitPoint);
				break;
			case SortType.Spirit:
			case SortType.Skill:
			case SortType.Body:
				ChrDefine.eElement element = type == SortType.Spirit ? ChrDefine.eElement.SPIRIT : type == SortType.Skill ? ChrDefine.eElement.SKILL : ChrDefine.eElement.BODY;
				sorted = mjs.OrderByDescending(c => c.mst.chara_element == (int)element).ThenByDescending(c => c.trn.attack);
				break;
			case SortType.FriendPower:
				sorted = mjs.OrderByDescending(c => c.trn.killpower);
				break;
			case SortType.Rare:
				sorted = mjs.OrderByDescending(c => c.mst.chara_rare);
				break;
			case SortType.CardNo:
				sorted = mjs.OrderBy(c => BookNo(c));
				break;
			default:
				sorted = mjs.OrderByDescending(c => c.trn.userInventoryId);
				break;
		}
		return sorted.ThenByDescending(c => c.mst.chara_rare).ThenBy(c => BookNo(c)).ThenByDescending(c => c.trn.userInventoryId);
	}

	static int BookNo(MonsterJoin mj)
	{
		int no;
		return int.TryParse(mj.mst.chara_book_id, out no) ? no : 0;
	}

	protected override void awakeControll()
	{
		base.awakeControll();

		scrollBar = getWidgetContainer<UIScrollBar>("Scroll Bar");
		sbBG = getWidget<UISprite>("Background");
		sbBG_short = getWidget<UISprite>("Background_short");
		sbFG = getWidget<UISprite>("Foreground");
		sbFG_short = getWidget<UISprite>("Foreground_short");

		uiPanelArea = getWidget<UIWidget>("area");
		uiPanelAreaShort = getWidget<UIWidget>("area_short");

		TopLeft = findMonoBehaviour<UIAnchor>("TopLeft");
		BottomRight = findMonoBehaviour<UIAnchor>("BottomRight");
		DragCamera_default_pos = findTransform("DragCamera_default_pos");
		DragCamera_short_pos = findTransform("DragCamera_short_pos");

		mFilterFlag = new List<bool>();
		foreach (FilterFlag flag in System.Enum.GetValues(typeof(FilterFlag)))
		{
			mFilterFlag.Add(true);
		}
	}

	protected override void startControll()
	{
		base.startControll();
	}

	protected override void updateControll()
	{
		base.updateControll();
	}

	protected override void destroyControll()
	{
		base.destroyControll();
	}
}
