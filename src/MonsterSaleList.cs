/*
 * Runs the monster sale list: tapping cards fills a fixed number of numbered selection markers,
 * and the bottom menu shows the selected count and the summed sell price. SetReceiver stores the
 * sale root and bottom menu, which the click, total and sell paths use. CreateSelectMark builds
 * the markers that clicks, resets and totals all read. UpdateNonSelectInfo caches inventory ids
 * used in any deck, and CardBaseSetting reads that cache to disable those cards along with locked
 * ones. Sorting or filtering clears the selection first, and the sell button passes the selected
 * units to the root.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class MonsterSaleList : TrnMonsterListBase {
	private MonsterSale saleRoot;
	private MonsterSaleListBottomMenu saleListBottomMenu;

	/// <summary>
	/// One marker per sale slot, filled from the front; a marker with no card controller is an
	/// empty slot.
	/// </summary>
	private List<MonsterSaleSelectCard> selectMark;
	/// <summary>
	/// Rebuilt by UpdateNonSelectInfo and holds each inventory id once, however many decks contain
	/// it.
	/// </summary>
	private List<int> myDeckUseInventoryIds = new List<int>();

	//売却数
	public int sale_max{ get{ return MonsterSale.sale_max; } }

	#region public
	/// <summary>
	/// Only a true flag does anything: it refreshes the totals and button states.
	/// </summary>
	public void SetView(bool flag)
	{
		if (flag) {
			UpdateBottomMenu();
		}
	}

	//情報の設定
	public void SetReceiver(MonsterSale root, MonsterSaleListBottomMenu bottomMenu)
	{
		saleRoot = root;
		saleListBottomMenu = bottomMenu;

		//売却ボタンの押下
		AddEventTrigger(saleListBottomMenu.btn_sale.gameObject, this, "OnSaleButton", "onClick");
		AddEventTrigger(saleListBottomMenu.btn_reset.gameObject, this, "OnResetButton", "onClick");
	}

	//マルチ選択者
	public void CreateSelectMark(Object prefabSelect)
	{
		if( prefabSelect )
		{
			selectMark = new List<MonsterSaleSelectCard>();

			// Each marker is parented under the list grid; with sale_max 10, ten markers labelled
			// "1" to "10" are made, all hidden at first.
			for( int i = 0; i < sale_max; i++ )
			{
				GameObject obj = Object.Instantiate(prefabSelect) as GameObject;	//生成処理
				UIControllBase.SetParent(obj, uiGrid.transform);
				MonsterSaleSelectCard select = obj.AddComponent<MonsterSaleSelectCard>();

				selectMark.Add(select);
			}

			for( int i = 0; i < selectMark.Count; i++ )
			{
				selectMark[i].SetValue((i + 1).ToString(), SelectCardBase.SpriteName.select_base_01);
				selectMark[i].SetView(false);
			}
		}
	}

	//選択情報の破棄
	public void ResetMultiSelect()
	{
		if( selectMark != null )
		{
			foreach( var mark in selectMark )
			{
				// Clearing every marker's card empties all slots, so the bottom menu then shows 0
				// and disables both buttons.
				mark.SetCardControll(null);
			}
		}
		UpdateBottomMenu();
	}

	//非選択情報の更新
	public void UpdateNonSelectInfo()
	{
		Dictionary<string, DeckData> allDeckData = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll();
		myDeckUseInventoryIds.Clear();

		// Ids shared by several decks are added only once, thanks to the Contains check.
		foreach (var d in allDeckData) {
			foreach (var deckList in d.Value.deckDataList) {
				if (!myDeckUseInventoryIds.Contains(deckList)) {
					myDeckUseInventoryIds.Add(deckList);
				}
			}
		}
	}

	#endregion

	#region private

	//Bottomメニューの更新
	void UpdateBottomMenu()
	{
		if (selectMark == null) {
			return;
		}

		// 選択中のカードを収束させる
		var cardUcc = selectMark.Select(c => c.uiCardControll).ToList();
		int idx = 0;
		foreach (var c in cardUcc) {
			if (c != null && c.monsterJoin != null && c.monsterJoin.trn != null && !c.monsterJoin.trn.locked) {
				selectMark[idx].SetCardControll(c);
				idx++;
			}
		}
		for (; idx < selectMark.Count; idx++) {
			selectMark[idx].SetCardControll(null);
		}

		int total_sale = 0;
		int sale_count = 0;
		foreach( var mark in selectMark )
		{
			if( mark.uiCardControll != null && mark.uiCardControll.monsterJoin != null )
			{
				MonsterJoin join = mark.uiCardControll.monsterJoin;
				if( join.trn != null )
				{
					// Each card's price comes from its level and master base price; only cards
					// with player data are counted.
					total_sale += UtilityGame.CalcSellPrice(join.trn.level, join.mst.sell_base);
					sale_count++;
				}
			}
		}

		saleListBottomMenu.SetResetButtonEnable(0 < sale_count);
		saleListBottomMenu.SetSaleButtonEnable(0 < sale_count);
		saleListBottomMenu.sale_number.text = string.Format("{0}", total_sale);
		// Shows the count against the slot limit, e.g. "3/10".
		saleListBottomMenu.select_number.text = string.Format("{0}/{1}", sale_count, sale_max);
	}

	//アクティブ化に伴ってカードの情報を最新化
	void ChangeViewItem()
	{
		itemBases.ForEach((ItemObjBase obj) =>
		{
			var cardBase = obj as CardObjBase; 
			CardBaseSetting(ref cardBase);
		});
	}

	//カードタイプのチェック
	bool CheckCardType(MonsterJoin mj, ChrDefine.eCardType type)
	{
		// A card with no master data counts as not matching.
		return mj.mst != null ? mj.mst.card_type == (int)type : false;
	}

	#endregion

	//リセット
	void OnResetButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Cancel" );

		ResetMultiSelect();
	}

	//売却
	void OnSaleButton()
	{
		var list = new List<MonsterJoin>();
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );

		foreach( var mark in selectMark )
		{
			if( mark.uiCardControll != null && mark.uiCardControll.monsterJoin != null )
			{
				list.Add( mark.uiCardControll.monsterJoin );
			}
		}

		if( list.Count <= selectMark.Count )
		{
			saleRoot.SalelUnit(list.ToArray());
		}
	}

	#region override

	//起動処理
	protected override void awakeControll(){
		base.awakeControll();
	}

	//開始処理
	protected override void startControll(){
		base.startControll();
	}

	//更新処理
	protected override void updateControll(){
		base.updateControll();
	}

	//破棄処理
	protected override void destroyControll(){
		base.destroyControll();
	}

	//カードのクリック処理
	protected override void OnCardClick(UICardControll ucc)
	{
		if( saleRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.trn != null )
		{
			var list = selectMark.Select(c => c.uiCardControll).ToList();
			// Clicking a selected card deselects it and shifts the later selections down one slot,
			// so deselecting B in [A, B, C] gives [A, C, empty].
			if (list.Remove(ucc)) {
				SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

				int idx = 0;
				for( ; idx < list.Count; idx++ )
				{
					selectMark[idx].SetCardControll(list[idx]);
				}
				for( ; idx < selectMark.Count; idx++ )
				{
					selectMark[idx].SetCardControll(null);
				}
			}
			else {
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
				// A new card takes the first empty slot; when every slot is full, the click only
				// plays the sound and nothing is added.
				for (int i = 0; i < selectMark.Count; i++) {
					if (selectMark[i].uiCardControll == null) {
						selectMark[i].SetCardControll(ucc);
						break;
					}
				}
			}
			UpdateBottomMenu();
		}
	}

	//カードの長押し処理
	protected override void OnCardLongPress(UICardControll ucc)
	{
		if( saleRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.trn != null )
		{
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );
			
			saleRoot.SelectUnitDetail( ucc.monsterJoin );
		}
	}

	//フィルタ条件のチェック
	protected override bool CheckFilter(MonsterJoin mj)
	{
		bool flag = base.CheckFilter(mj);

		// ベースの条件をパスし、強化外は売れない
		if (flag && mj.mst != null) {
			// After the base filter, only normal cards or GIVE-type cards stay listed; cards
			// without master data keep the base result.
			flag = UtilityGame.IsCardTypeNormal(mj.mst.card_type) || mj.mst.card_type == (int)ChrDefine.eCardType.GIVE;
		}
		return flag;
	}

	//カードの選択設定
	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);

		MonsterJoin mj = cardBase.monsterJoin;
		bool use = false, locked = false;
		if (mj != null && mj.mst != null && mj.trn != null) {
			// A card used in any deck or locked gets its button disabled, so it cannot be picked
			// from the list.
			use = myDeckUseInventoryIds.Contains(mj.trn.userInventoryId);
			locked = mj.trn.locked;
		}

		UICardControll ucc = cardBase.uiCardControll;
		if( ucc != null )
		{
			ucc.SetButtonEnable(!(use || locked));
			ucc.Use = use;
			ucc.LabelParam = UICardControll.LabelParamEnum.Price;
		}
	}

	//カードお気に入りの状態更新
	public override void UpdateCardFavorite()
	{
		// Re-applies the sale settings to every listed card before the base update runs.
		ChangeViewItem();
		base.UpdateCardFavorite();
	}

	//Sortの変更通知
	protected override void SortList(int type)
	{
		// The selection is cleared before the base sort runs.
		ResetMultiSelect();
		base.SortList(type);
	}

	//Filterの変更通知
	protected override void FilterList(bool[] flags)
	{
		ResetMultiSelect();
		base.FilterList(flags);
	}

	#endregion
}
