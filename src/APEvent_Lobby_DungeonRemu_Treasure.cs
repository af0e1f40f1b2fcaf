/*
 * Fills one treasure reward entry: swiching sets the item title and shows or hides the gold,
 * silver and bronze markers according to the comma-separated grade list in the data, and the back
 * handler plays the cancel sound and calls the shared back step.
 */
using UnityEngine;
using System;
using System.Linq;

/*
	LPDを使った表示管理イベント
*/
public class APEvent_Lobby_DungeonRemu_Treasure : IAPEvent_Remuneration
{
	[SerializeField]
	private QuestRemuneTresure data;
	private QuestRemuneTresure getdata
	{
		get{
			// Gives empty data when the parent's currentdata is not a QuestRemuneTresure.
			return ((base.transform.parent.GetComponent<APEvent_Lobby_DungeonRemu_Treasure>().currentdata as QuestRemuneTresure) ?? new QuestRemuneTresure());
		}
	}

	/// <summary>
	/// Grade numbers are compared against the level list: bronze is 1, silver 2 and gold 3.
	/// </summary>
	enum grade
	{
		none=0,
		item_bronze,	//ブロンス
		item_silver,	//シルバー
		item_gold,		//ゴールド
	}
	protected override void swiching(GameObject target, string typename)
	{
		if (data == null) data = getdata;
		switch (MyRefretion.parseEnum<IAPEvent_Remuneration.objectType>(typename))
		{
		case IAPEvent_Remuneration.objectType.item_title:
			GetComponentInChildren<UILabel>().text = data.name;
			break;

		case IAPEvent_Remuneration.objectType.item_gold:
			gameObject.SetActive(checkGrade(grade.item_gold));
			break;
		case IAPEvent_Remuneration.objectType.item_silver:
			gameObject.SetActive(checkGrade(grade.item_silver));
			break;
		case IAPEvent_Remuneration.objectType.item_bronze:
			gameObject.SetActive(checkGrade(grade.item_bronze));
			break;
		}
	}

	private bool checkGrade(grade grd)
	{
		// A missing or empty level shows no grade; entries that are not numbers are skipped.
		if(!string.IsNullOrEmpty(data.level))
		{
			// For level "1,3", bronze and gold match and silver does not.
			return data.level.Split(',').Where((c)=>{int v; return int.TryParse(c, out v) && v == (int)grd;}).Count() > 0;
		}
		return false;
	}


	private void Event_Select_Prev()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
	}
}
