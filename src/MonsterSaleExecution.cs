/*
 * Shows one sale confirmation panel. A template card found at awake is cloned into a grid for each
 * monster about to be sold. The panel collects their inventory ids and shows a warning label when
 * any of them is rare. The yes button passes the ids to MonsterSale.ReqSellInventory, and the no
 * button asks it to return to the card list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSaleExecution : UIControllBase
{
	private MonsterSale saleRoot;
	
	private UIPanel rootPanel;
	private UILabel Label_message;
	private UILabel Label_title;
	private UIGrid offset_grid;
	private UIButton btn_left;
	private UIButton btn_right;
	private UnityEngine.Object cardobj_origin;

	/// <summary>
	/// Card objects are pooled across calls. The pool only grows, and unused entries are hidden.
	/// </summary>
	private List<UICardControll> saleCards = new List<UICardControll>();

	private List<int> saleIds = new List<int>();


	public MstDefines mstDefines { get{ return MstDefinesGetter.GetCommon();} } 

	public int sale_max { get{ return MonsterSale.sale_max; } }

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void SetReceiver(MonsterSale root)
	{
		saleRoot = root;
	}

	public void SetSalelUnit(MonsterJoin[] mjs)
	{
		if(mjs == null) return ;

		// Creates cards only for the amount beyond the current pool. For example, a pool of 3
		// receiving 5 units adds SellCard03 and SellCard04.
		for(int i=saleCards.Count; i<mjs.Length; i++)
		{
			var card_obj = ((GameObject)Instantiate(cardobj_origin));
			card_obj.name = string.Format("SellCard{0:00}", i);
			SetParent(card_obj, offset_grid.transform);

			var card_ctrl = card_obj.AddComponent<UICardControll>();
			saleCards.Add(card_ctrl);
		}

		var num = 0;
		var rare_count = 0;
		saleIds.Clear();
		// Fills the first mjs.Length cards and hides the rest. With a pool of 5 and 2 units, cards
		// 2 to 4 are hidden and cleared. saleIds is rebuilt each call, so its contents match the
		// shown cards.
		foreach(var card in saleCards)
		{
			if (num < mjs.Length)
			{
				NGUITools.SetActive(card.gameObject, true);
				card.monsterJoin = mjs[num];
				if(ChrDefine.RareThreshold<=mjs[num].mst.chara_rare)
				{
					rare_count++;
				}
				saleIds.Add(mjs[num].trn.userInventoryId);

				card.LabelParam = UICardControll.LabelParamEnum.CardNo;
			}
			else
			{
				NGUITools.SetActive(card.gameObject, false);
				card.monsterJoin = null;
			}
			num ++;
		}

		if(Label_message != null)
			NGUITools.SetActive(Label_message.gameObject, (0 < rare_count) );

		// Flags the grid to lay its children out again, because cards were shown or hidden.
		offset_grid.repositionNow = true;
	}

	private void OnNoButton()
	{
		if(saleRoot != null)
		{
			saleRoot.SendMessage("GoToCardList");
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		}
	}

	private void OnYesButton()
	{
		if(saleRoot != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			saleRoot.ReqSellInventory(saleIds.ToArray());
		}
	}

	protected override void awakeControll ()
	{
		rootPanel = GetComponentInChildren<UIPanel>();
		rootPanel.depth = 200;

		Label_message = getWidget<UILabel>("Label_message");
		if(Label_message != null)
			Label_message.text = "※レアメダルが含まれています。";

		Label_title = getWidget<UILabel>("title");
		Label_title.text = "売却確認";

		offset_grid = getWidgetContainer<UIGrid>("offset_grid");

		// The template card in the prefab is hidden and used only as the source for clones.
		var card_btn = getWidgetContainer<UIButton>("UI_parts_card");
		if(card_btn != null){
			cardobj_origin = card_btn.gameObject;
			NGUITools.SetActive(card_btn.gameObject, false);
		}


		btn_left = getWidgetContainer<UIButton>("btn_left");
		if(btn_left != null){
			AddEventTrigger(btn_left.gameObject, this, "OnNoButton", "onClick");
		}
		btn_right = getWidgetContainer<UIButton>("btn_right");
		if(btn_right != null){
			AddEventTrigger(btn_right.gameObject, this, "OnYesButton", "onClick");
		}
	}


	protected override void startControll ()
	{

	}

	protected override void updateControll ()
	{

	}

	protected override void destroyControll ()
	{

	}
}
