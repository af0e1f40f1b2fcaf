using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The team screen's card list. OnceSelect picks the card for the slot being edited (an empty
/// entry first clears the slot); MultiSelect picks up to nine cards in order, leader first, for
/// the bulk fill that the bottom menu's OK sends.
/// </summary>
public class MonsterHenseiList : TrnMonsterListBase
{
	public enum SelectMode
	{
		OnceSelect,
		MultiSelect,
	}

	/// <summary>Leader and eight members.</summary>
	const int member_max = 9;

	/// <summary>
	/// Lists an empty entry first, which empties the slot it is picked for.
	/// </summary>
	public bool emptyData;
	/// <summary>
	/// While false, the list shows no "new" marks.
	/// </summary>
	public bool updateNewIcon;

	private MonsterHensei henseiRoot;
	private MonsterHenseiListBottomMenu bottomMenu;
	private SelectMode selectMode = SelectMode.OnceSelect;
	private List<MonsterHenseiSelectCard> selectMark;
	/// <summary>Entries of the last fill (slots past it are hidden).</summary>
	private int ListJoinsCount;

	/// <summary>
	/// The list is shown and hidden through its cameras.
	/// </summary>
	public void SetView(bool flag)
	{
		camraList.ForEach(obj =>
		{
			obj.enabled = flag;
			UICamera c = obj.GetComponent<UICamera>();
			if (c != null)
			{
				c.enabled = flag;
			}
		});
		if (flag)
		{
			UpdateBottomMenu();
		}
	}

	public void SetReceiver(MonsterHensei root, MonsterHenseiListBottomMenu bottom)
	{
		henseiRoot = root;
		bottomMenu = bottom;
		if (bottomMenu != null)
		{
			if (bottomMenu.btn_ok != null)
			{
				AddEventTrigger(bottomMenu.btn_ok.gameObject, this, "OnOkButton", "onClick");
			}
			if (bottomMenu.btn_reset != null)
			{
				AddEventTrigger(bottomMenu.btn_reset.gameObject, this, "OnResetButton", "onClick");
			}
		}
	}

	public void SetSelectMode(SelectMode mode)
	{
		selectMode = mode;
	}

	/// <summary>
	/// One numbered mark per team slot for the bulk pick.
	/// </summary>
	public void CreateSelectMark(Object prefabSelect)
	{
		if (prefabSelect)
		{
			selectMark = new List<MonsterHenseiSelectCard>();
			for (int i = 0; i < member_max; i++)
			{
				GameObject obj = Instantiate(prefabSelect) as GameObject;
				SetParent(obj, uiGrid.gameObject);
				MonsterHenseiSelectCard select = obj.AddComponent<MonsterHenseiSelectCard>();
				select.SetValue((i + 1).ToString(), SelectCardBase.SpriteName.select_base_01);
				select.SetView(false);
				selectMark.Add(select);
			}
		}
	}

	public void ResetMultiSelect()
	{
		if (selectMark != null)
		{
			foreach (var mark in selectMark)
			{
				mark.SetCardControll(null);
			}
		}
		UpdateBottomMenu();
	}

	/// <summary>
	/// True once the list has finished filling its cards.
	/// </summary>
	public bool isUpdateCard()
	{
		return isUpdateHavingCardEnd;
	}

	/// <summary>
	/// Marks the cards that are in the team now as in use.
	/// </summary>
	public void SetUseCard(MonsterJoin[] units)
	{
		ForEachCard((card, mj) =>
		{
			if (mj.trn != null && units.Any(u => u != null && u.trn != null && u.trn.userInventoryId == mj.trn.userInventoryId))
			{
				card.uiCardControll.Use = true;
			}
		});
	}

	/// <summary>
	/// The masters carry no team cost, so no card is ruled out by it and the cards stay as they are.
	/// </summary>
	public void CheckCardCost(MonsterJoin[] units, MonsterJoin replaced)
	{
	}

	/// <summary>
	/// A team holds one card of each kind: cards of the same kind (master) as a team member, other
	/// than that member itself, cannot be picked.
	/// </summary>
	public void SetSameKindCard(MonsterJoin[] units)
	{
		ForEachCard((card, mj) =>
		{
			if (mj.trn != null && mj.mst != null && units.Any(u => u != null && u.trn != null && u.mst != null &&
				u.mst.index == mj.mst.index && u.trn.userInventoryId != mj.trn.userInventoryId))
			{
				card.SetButtonEnable(false);
			}
		});
	}

	void ForEachCard(System.Action<CardObjBase, MonsterJoin> action)
	{
		itemBases.ForEach((ItemObjBase obj) =>
		{
			CardObjBase card = obj as CardObjBase;
			if (card != null && card.uiCardControll != null && card.monsterJoin != null && obj.IndexNo < ListJoinsCount)
			{
				action(card, card.monsterJoin);
			}
		});
	}

	/// <summary>
	/// Picked cards, in pick order (leader first).
	/// </summary>
	List<MonsterJoin> Picks()
	{
		return selectMark == null ? new List<MonsterJoin>() :
			selectMark.Where(c => c.uiCardControll != null && c.uiCardControll.monsterJoin != null).Select(c => c.uiCardControll.monsterJoin).ToList();
	}

	void UpdateBottomMenu()
	{
		if (bottomMenu == null || selectMark == null)
		{
			return;
		}
		int count = Picks().Count;
		bottomMenu.SetOkButtonEnable(0 < count);
		bottomMenu.SetResetButtonEnable(0 < count);
		if (bottomMenu.select_number != null)
		{
			bottomMenu.select_number.text = string.Format("{0}/{1}", count, member_max);
		}
	}

	void OnResetButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		ResetMultiSelect();
	}

	/// <summary>
	/// Fills the team with the picks in order; slots past the picks are emptied.
	/// </summary>
	void OnOkButton()
	{
		List<MonsterJoin> picks = Picks();
		if (henseiRoot == null || picks.Count == 0)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		MonsterJoin[] units = new MonsterJoin[member_max];
		for (int i = 0; i < member_max; i++)
		{
			units[i] = i < picks.Count ? picks[i] : new MonsterJoin();
		}
		henseiRoot.SetSelectUnit(units);
	}

	protected override IEnumerable<MonsterJoin> ListJoins()
	{
		List<MonsterJoin> joins = base.ListJoins().ToList();
		if (emptyData)
		{
			joins.Insert(0, new MonsterJoin());
		}
		ListJoinsCount = joins.Count;
		return joins;
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		if (henseiRoot == null || !isUpdateHavingCardEnd)
		{
			return;
		}
		switch (selectMode)
		{
			case SelectMode.OnceSelect:
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
				henseiRoot.SetSelectUnit(ucc.monsterJoin);
				break;
			case SelectMode.MultiSelect:
				if (ucc.monsterJoin == null || ucc.monsterJoin.trn == null || selectMark == null)
				{
					return;
				}
				List<UICardControll> list = selectMark.Select(c => c.uiCardControll).ToList();
				// A picked card is dropped and the later picks move up; a new one takes the first
				// free mark, and one more than nine is ignored.
				if (list.Remove(ucc))
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
					list = list.Where(c => c != null).ToList();
					for (int i = 0; i < selectMark.Count; i++)
					{
						selectMark[i].SetCardControll(i < list.Count ? list[i] : null);
					}
				}
				else
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
					MonsterHenseiSelectCard free = selectMark.FirstOrDefault(c => c.uiCardControll == null);
					if (free != null)
					{
						free.SetCardControll(ucc);
					}
				}
				UpdateBottomMenu();
				break;
		}
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		if (henseiRoot != null && isUpdateHavingCardEnd && ucc.monsterJoin != null && ucc.monsterJoin.trn != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			henseiRoot.SelectUnitDetail(ucc.monsterJoin);
		}
	}

	/// <summary>
	/// Team members are character cards.
	/// </summary>
	protected override bool CheckFilter(MonsterJoin mj)
	{
		return base.CheckFilter(mj) && UtilityGame.IsCardTypeNormal(mj.mst.card_type);
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);
		UICardControll ucc = cardBase.uiCardControll;
		if (ucc != null && !updateNewIcon)
		{
			ucc.New = false;
		}
	}

	protected override void SortList(int type)
	{
		ResetMultiSelect();
		base.SortList(type);
	}

	protected override void FilterList(bool[] flags)
	{
		ResetMultiSelect();
		base.FilterList(flags);
	}
}
