/*
 * Drives the card box screen through three steps: wait until every needed prefab is loaded, build
 * the list, detail, enlarged-card window and dialogs once the lobby state asks for the menu, then
 * run. While running, each new menu request resets the filter and rebuilds the list. The view mode
 * decides which panels are visible and which method the back key calls. The back key first closes
 * an open sort or filter dialog, then the enlarged card, then returns from detail to the list.
 */
using UnityEngine;

/// @brief モンスターボックスのUI統合制御
public class MonsterCardBox : MonsterMenuRoot
{
	public static readonly int material_max = 10;

	/// @brief UIStep
	public enum CardBoxStep
	{
		WaitPrefabLoad,	///< プレハブ待ち
		ListInit,		///< リスト初期化
		Running,		///< 実行中
	}
	/// @brief 表示モード
	public enum ViewMode
	{
		CardList,			///< カードリスト表示中
		NormalCardDetail,	///< カード詳細(通常カード)
	}

	CardBoxStep 				step;
	MonsterCardBoxList			cardboxList;
	MonsterCardBoxListTopMenu	cardboxListTopMenu;
	TrnMonsterSortDialog		sortDialog;
	TrnMonsterFilterDialog		filterDialog;
	
	string                      onBackKeyMethod;
	LLState_Lobby_MonsterCardBox lobbyclass;

	protected bool IsReadySortDialogPrefab { get { return prefabDialogWindow && prefabSortScroll && prefabSortButton; } }
	protected bool IsReadyFilterDialogPrefab { get { return prefabDialogWindow && prefabFilterScroll && prefabFilterToggle; } }

	protected bool IsReadyDetailPrefab { get { return prefabNormalCardDetail; } }
	
	protected bool IsReadyListPrefab { get { return prefabListView && prefabCard; } }

	/// @brief カードボックス観点UI登録用
	public void SetCardBoxListTopMenu (MonsterCardBoxListTopMenu menu)
	{
		cardboxListTopMenu = menu;
		if (cardboxListTopMenu != null) {
			// The top menu's sort and filter buttons open this screen's dialogs, which act on
			// cardboxList.
			cardboxListTopMenu.SetSortAndFilterDialogMethod (OpenSortDialog, OpenFilterDialog);
		}
	}

	/// @brief リスト初期化
	private void InitList ()
	{
		var cardboxListGo = Instantiate (prefabListView) as GameObject;
		SetParent (cardboxListGo, transform.parent);
		
		cardboxList = cardboxListGo.AddComponent< MonsterCardBoxList > ();
		cardboxList.SetReceiver (this);//レシーバセット
		cardboxList.CreateList (prefabCard, TrnMonsterListBase.ScrollArea.Normal);//リストをつくる

		var normalCardDetailGo = Instantiate (prefabNormalCardDetail) as GameObject;
		SetParent (normalCardDetailGo, transform);
		normalCardDetail = normalCardDetailGo.AddComponent< NormalCardDetail > ();
		
		normalCardDetail.SetView (false);//初期は表示オフ
		// The detail's back button calls GoToCardList on this object by SendMessage.
		normalCardDetail.SetBackButtonMethod (gameObject, "GoToCardList");//表示オフ＋カードリストに戻るメソッドをセットする
		
		var upWindow = Instantiate(prefabCardUp) as GameObject;
			SetParent(upWindow, transform);
		cardUpWindow = upWindow.AddComponent<CardUpWindow>();
		cardUpWindow.SetView(false);//初期は表示オフ
		// The detail uses this one enlarged-card window.
		normalCardDetail.SetCardUpWindow(cardUpWindow);
		
		sortDialog = TrnMonsterSortDialog.CreateDialog (prefabDialogWindow, prefabSortScroll, prefabSortButton, TrnMonsterListBase.SortButtonText);
		filterDialog = TrnMonsterFilterDialog.CreateDialog (prefabDialogWindow, prefabFilterScroll, prefabFilterToggle, TrnMonsterListBase.FilterToggleText);
		
		SetParent (sortDialog.gameObject, transform);
		SetParent (filterDialog.gameObject, transform);
	}

	/// @brief 表示モードを変える
	/// @param mode指定の画面に遷移する
	private void SetViewMode (ViewMode mode)
	{
		// Cleared first so a mode not listed below leaves the back key without an action.
		onBackKeyMethod = null;
		switch (mode) {
		case ViewMode.CardList:
			if (cardboxList != null) {
				cardboxList.SetView (true);
			}
			if (cardboxListTopMenu != null) {
				cardboxListTopMenu.SetView (true);
			}
			if (normalCardDetail != null) {
				normalCardDetail.SetView (false);
			}
			// updateControll sends this method name by SendMessage on this GameObject when the
			// back key is pressed.
			onBackKeyMethod = "Event_Select_Back";
			break;
		case ViewMode.NormalCardDetail:
			if (cardboxList != null) {
				cardboxList.SetView (false);
			}
			if (cardboxListTopMenu != null) {
				cardboxListTopMenu.SetView (false);
			}
			if (normalCardDetail != null) {
				normalCardDetail.SetView (true);
			}
			onBackKeyMethod = "DetailBack";
			break;

		}
	}

	/// @brief カードリスト表示へ戻る
	private void GoToCardList ()
	{
		SetViewMode (ViewMode.CardList);
	}
	private void DetailBack ()
	{
		// The back key closes the enlarged card first if it is open; only a second press leaves
		// detail, returning to the list and showing the lobby footer again.
		if (cardUpWindow.gameObject.activeSelf) {
			cardUpWindow.SetView (false);
		} else {
			SetViewMode (ViewMode.CardList);

			LobbyFooterController.SetVisibilty(true);
		}
	}

	/// @brief ソートダイアログを開く
	private void OpenSortDialog ()
	{
		sortDialog.OpenDialog (cardboxList);
	}

	/// @brief フィルタダイアログを開く
	private void OpenFilterDialog ()
	{
		filterDialog.OpenDialog (cardboxList);
	}

	protected override void awakeControll()
	{
		step = CardBoxStep.WaitPrefabLoad;
		
		gameObject.AddComponent<APEvent_Lobby_MonsterCardBox>();
	}
	protected override void startControll()
	{
	}
	protected override void updateControll()
	{
		// Every frame the top menu's tab state follows whether the list can update.
		if( cardboxList != null && cardboxListTopMenu != null )
			cardboxListTopMenu.setTab(cardboxList.isUpdateEnable());

		switch (step) {
		case CardBoxStep.WaitPrefabLoad:
			// The list is built only once the list, detail, enlarged-card and dialog prefabs have all
			// loaded, because InitList instantiates all of them.
			if (IsReadyListPrefab && IsReadyDetailPrefab && prefabCardUp && IsReadySortDialogPrefab && IsReadyFilterDialogPrefab) {
				step = CardBoxStep.ListInit;
			}
			break;
		case CardBoxStep.ListInit:
			lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterCardBox>();
			// InitList runs once because the step then moves to Running; startMenu is cleared so
			// Running does not handle the same request again.
			if (lobbyclass.startMenu) {
				InitList ();
				SetViewMode (ViewMode.CardList);//リストを表示
				step = CardBoxStep.Running;
                lobbyclass.startMenu = false;
			}
			break;
		case CardBoxStep.Running:
			// A later menu request shows the list again, resets filters, rebuilds the list with
			// prefabCard and refreshes the count label.
			if (lobbyclass.startMenu) {
				SetViewMode (ViewMode.CardList);//リストを初期表示
				if( cardboxList != null )
				{
					cardboxList.ResetFilterFlag();
					cardboxList.UpdateListExtra(prefabCard);
				}
				if( cardboxListTopMenu != null )
				{
					cardboxListTopMenu.UpdateNumLabel();
				}
                lobbyclass.startMenu = false;
			}
			break;
		}
		
		// The back-key flag is consumed at once; an open sort dialog closes before the filter
		// dialog, and only with neither open does the current mode's method run, with the cancel
		// sound.
		if( lobbyclass != null && lobbyclass.onBackKey )
		{
			lobbyclass.onBackKey = false;
			
			if( TrnMonsterSortDialog.IsActiveDialog )
			{
				sortDialog.onCloseButton();
			}
			else if( TrnMonsterFilterDialog.IsActiveDialog )
			{
				filterDialog.onCloseButton();
			}
			else if( onBackKeyMethod != null )
			{
				SystemBase<AudioManager2>.Instance.ReqSE ("se_Cancel");
				SendMessage( onBackKeyMethod );
			}
		}
		
	}
	protected override void destroyControll()
	{
	}

	////////////////////////////////////////////////////////
	// 派生関数
	////////////////////////////////////////////////////////
	protected override void SetDetailView(DetailMode mode)
	{
		switch (mode) {
		// Only the normal detail mode is handled; other modes change nothing.
		case DetailMode.Normal:
			SetViewMode (ViewMode.NormalCardDetail);
			break;
		}
	}
	void onClickchara()
	{
		// Acts only when switching to a different sub mode: it sets the static item-mode flag,
		// rebuilds the list, and shows the expand and collection buttons for characters or hides
		// them for items.
		if( cardboxList.subMode != MonsterCardBoxList.ViewSubMode.CharaMode )
		{
			SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
					
			MonsterLibraryMode.m_IsItemMode = false;
	
			if( cardboxList != null )
			{
				cardboxList.subMode = MonsterCardBoxList.ViewSubMode.CharaMode;
				cardboxList.UpdateListExtra(prefabCard);
			}
			if( cardboxListTopMenu != null )
			{
				cardboxListTopMenu.setExpandButton(true);
				cardboxListTopMenu.setCollectionButton(true);
			}
		}
	}

	void onClickItem()
	{
		if( cardboxList.subMode != MonsterCardBoxList.ViewSubMode.ItemMode )
		{
			SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
					
			MonsterLibraryMode.m_IsItemMode = true;

			if( cardboxList != null )
			{
				cardboxList.subMode = MonsterCardBoxList.ViewSubMode.ItemMode;
				cardboxList.UpdateListExtra(prefabCard);
			}
			if( cardboxListTopMenu != null )
			{
				cardboxListTopMenu.setExpandButton(false);
				cardboxListTopMenu.setCollectionButton(false);
			}
		}
	}

	void onCleckExpand()
	{
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// Switches the lobby to the shop state and shows the localized shop-selection message.
		APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Shop));
		string	msg = "APEvent_Lobby.Event_Select_Shop";
		LobbyInformationController.setActive(Messages.get(LocationEntityBase<Lobby>.getInstance().transform, msg));
	}
}
