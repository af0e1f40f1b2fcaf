/*
 * Confirms a limit break before synthesis. It shows a fixed title and message, lays out one card
 * per material in a grid, and forwards the Yes or No choice to the MonsterStrengtheningExecution
 * found under the same parent. Card views are pooled, so SetSalelUnit adds objects only when more
 * are needed and hides the surplus. awakeControll must run before SetSalelUnit, since it captures
 * the hidden card template that new entries are cloned from.
 */
using UnityEngine;
using System.Collections.Generic;
using static ChrDefine;

/// @brief 限界突破確認UI

public class Execution : UIControllBase
{
	
	private UICardControll cardData;
	private MonsterSale saleRoot;
	private UIPanel rootPanel;


	private UILabel		Label_message;
	private UILabel		Label_title;
	
	private UIGrid offset_grid;
	private UIButton btn_left;
	private UIButton btn_right;

	private List<UICardControll> saleCards = new List<UICardControll> ();
	private List<int> saleIds = new List<int> ();
	
	
	private Object cardobj_origin;

    public bool Select_OK = false;
    public bool Select_NO = false;

	/// @brief MstDataHolder
	public MstDefines mstDefines
	{
		get { return MstDefinesGetter.GetCommon(); }
	}

	public int sale_max
	{
		get { return MonsterSale.sale_max; }
	}

	/// @brief 自分を表示状態にする
	/// @param flag true=表示/false=非表示
	public void SetView (bool flag)
	{
		NGUITools.SetActive (gameObject, flag);
	}
	
	/// @brief 受け取り先を設定する
	/// @param root 受け取り先のMonsterSale
	public void SetReceiver (MonsterSale root)
	{
		saleRoot = root;
	}
	

	public void SetSalelUnit (List<MonsterJoin> mjs)
	{
		if (mjs == null) {
			return;
		}
		
		// Grows the pool only past its current size, e.g. with 3 cards pooled and 5 units given it
		// clones SellCard03 and SellCard04.
		for (int i = saleCards.Count; i < mjs.Count; ++i) {
			
			var go = Instantiate (cardobj_origin) as GameObject;
			
			go.name = string.Format ("SellCard{0:00}", i);
			
			SetParent (go, offset_grid.transform);
			
			var eu = go.AddComponent< UICardControll > ();
			
			
			saleCards.Add (eu);
		}
		
		int tmpCnt = 0;
		int finalCount = 0;
		
		saleIds.Clear ();
		
		foreach (var card in saleCards) {
			// The first mjs.Count cards are shown and filled, and their userInventoryIds are
			// collected in order, so each unit needs trn data; extra pooled cards are hidden and
			// cleared.
			if (tmpCnt < mjs.Count) {
				NGUITools.SetActive (card.gameObject, true);
				card.monsterJoin = mjs[tmpCnt];
				saleIds.Add (mjs[tmpCnt].trn.userInventoryId);
				card.LabelParam = UICardControll.LabelParamEnum.CardNo;
			} else {
				NGUITools.SetActive (card.gameObject, false);
				card.monsterJoin = null;
			}
			tmpCnt++;
			
		}
		
		// Asks the grid to lay out the changed set of cards.
		offset_grid.repositionNow = true;
	}
	
	//ボタンの挙動---------------------------------------

	/// @brief NOボタン
	void OnNoButton()
	{
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

        // The execution screen is looked up by its cloned object name under this dialog's parent;
        // without it the lookup throws.
        MonsterStrengtheningExecution ex = gameObject.transform.parent.Find("UI_layout_strengthening_selection(Clone)").GetComponent<MonsterStrengtheningExecution>();
        ex.LimitBreakButtonNo();
	}
	void OnYesButton()
	{
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        
        MonsterStrengtheningExecution ex = gameObject.transform.parent.Find("UI_layout_strengthening_selection(Clone)").GetComponent<MonsterStrengtheningExecution>();
        ex.LimitBreakButtonYes();
	}

    protected override void awakeControll()
    {
        rootPanel = GetComponentInChildren<UIPanel>();
        // Depth 200 draws this panel over NGUI panels of lower depth.
        rootPanel.depth = 200;
        Label_message = getWidget<UILabel>("Label_message");
		if (Label_message != null)
		{
			Label_message.text = "合成素材に限界突破が発生するメダルが含まれています。よろしいですか？";
		}
		
        Label_title = getWidget<UILabel>("title");
		Label_title.text = "限界突破確認";
        offset_grid = getWidgetContainer<UIGrid>("offset_grid");

        
        UIButton cardobj_original = getWidgetContainer<UIButton>("UI_parts_card");
        if (cardobj_original != null)
        {
            cardobj_origin = cardobj_original.gameObject;
            // The template is hidden so only its clones appear in the grid.
            NGUITools.SetActive(cardobj_original.gameObject, false);
        }

        btn_left = getWidgetContainer<UIButton>("btn_left");
        if (btn_left != null)
            AddEventTrigger (btn_left.gameObject, this, "OnNoButton", "onClick");
        btn_right = getWidgetContainer<UIButton>("btn_right");
        if (btn_right != null)
            AddEventTrigger (btn_right.gameObject, this, "OnYesButton", "onClick");
	}
	protected override void startControll()
	{
	}
	protected override void updateControll()
	{
	}
	protected override void destroyControll()
	{
	}
}
