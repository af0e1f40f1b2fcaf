using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The card box's item tab: item cards are shown one slot per kind, with how many are held.
/// </summary>
public partial class MonsterCardBoxList
{
	/// <summary>
	/// Fills the slots with one entry per item master (in master id order), each labelled with the
	/// number held; slots past the list stay hidden (UpdateHavingItemInfo hid them).
	/// </summary>
	IEnumerator updateHavingItem(Object prefabCard)
	{
		List<ItemListData> items = new List<ItemListData>();
		foreach (var group in MonsterManager.JoinOfHaving(null, null, false).Where(CheckFilter).GroupBy(c => c.mst.index))
		{
			items.Add(new ItemListData { mj = group.First(), num = group.Count() });
		}

		int maxPerLine = GridMaxPerLine;
		if (maxPerLine <= 0)
		{
			maxPerLine = 10;
		}
		setScrollBar((items.Count - 1) / maxPerLine);

		int count = 0;
		foreach (ItemListData item in items)
		{
			CardObjBase cardBase = count < itemBases.Count ? itemBases[count] as CardObjBase : AddCard(count, prefabCard);
			if (cardBase == null)
			{
				break;
			}
			cardBase.monsterJoin = item.mj;
			cardBase.SetCardView(true);
			cardBase.baseVisible = true;
			UICardControll ucc = cardBase.uiCardControll;
			if (ucc != null)
			{
				ucc.Num = item.num;
				ucc.LabelParam = UICardControll.LabelParamEnum.Item;
				ucc.SetButtonEnable(true);
			}
			count++;
			if (count % maxPerLine == 0)
			{
				ReqGridReposition();
				yield return item;
			}
		}

		isUpdateHavingItemEnd = true;
		ReqGridReposition();
	}
}
