/*
 * Runs the monster sale screen. It waits for its prefabs, builds the list, menus, confirmation
 * panels and detail views, and switches which of them are visible. It sends the chosen inventory
 * ids to the server and refreshes the list once the monster data has reloaded. A per-frame step
 * machine in updateControll drives loading, setup, the sell request and the refresh. A name stored
 * in onBackKeyMethod decides what the back key does in each view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSale : MonsterMenuRoot
{
	/// <summary>
	/// Steps run in order: WaitPrefabLoad, then ListInit, then Running. A sale moves Running to
	/// WaitSellInventory and then WaitGetInventoryList, and back to Running. A failed request goes
	/// straight back to Running.
	/// </summary>
	public enum SaleStep : int
	{
		WaitPrefabLoad = 0,
		ListInit = 1,
		WaitSellInventory = 2,
		WaitGetInventoryList = 3,
		Running = 4,
	}

	/// <summary>
	/// CardList and NormalCardDetail replace the visible screen. The three SaleExequte modes lay a
	/// confirmation panel over the still-visible card list.
	/// </summary>
	public enum ViewMode : int
	{
		CardList = 0,
		SaleExequte01 = 1,
		SaleExequte02 = 2,
		SaleExequte03 = 3,
		NormalCardDetail = 4,
	}

	private SaleStep step;
	private LoadJsons_SellInventory ljSellInventory;
	private bool isSellInventoryError;

	private MonsterSaleExecution saleExecution01;
	private MonsterSaleExecution saleExecution02;
	private MonsterSaleExecution saleExecution03;
	private MonsterSaleList saleList;
	private MonsterSaleListTopMenu saleListTopMenu;
	private MonsterSaleListBottomMenu saleListBottomMenu;
	private TrnMonsterSortDialog sortDialog;
	private TrnMonsterFilterDialog filterDialog;

	private UnityEngine.Object prefabSaleExecution01;
	private UnityEngine.Object prefabSaleExecution02;
	private UnityEngine.Object prefabSaleExecution03;
	private UnityEngine.Object prefabSelectWindow;
	private UnityEngine.Object prefabCardSelect;

	LLState_Lobby_MonsterSale lobbyclass = null;

	/// <summary>
	/// Only the CardList case of SetViewMode writes this, and its default value is also CardList,
	/// so DetailBack always returns to the card list.
	/// </summary>
	private ViewMode CardDetailOn;
	private ViewMode nowView;

	/// <summary>
	/// Holds a method name sent through SendMessage when the back key is pressed. Null means the
	/// back key does nothing besides closing an open dialog.
	/// </summary>
	private string onBackKeyMethod;

	public static readonly int sale_max = 10;
	public static readonly int material_max = 10;

	protected bool IsReadySortDialogPrefab 
	{
		get{return (prefabDialogWindow && prefabSortScroll && prefabSortButton);}
	}
	protected bool IsReadyFilterDialogPrefab 
	{
		get{return (prefabDialogWindow && prefabFilterScroll && prefabFilterToggle);}
	}
	protected bool IsReadyDetailPrefab
	{
		get{return (prefabNormalCardDetail && prefabCardUp);}
	}
	protected bool IsReadyExecutionPregab
	{
		get{return (prefabSaleExecution01 && prefabSaleExecution02 && prefabSaleExecution03);}
	}
	protected bool IsReadyListPrefab
	{
		get{return (prefabListView && prefabSelectWindow && prefabCard && prefabCardSelect);}
	}

	public void SetSaleListTopMenu (MonsterSaleListTopMenu menu)
	{
		saleListTopMenu = menu;
		if (saleListTopMenu != null)
		{
			saleListTopMenu.SetSortAndFilterDialogMethod(OpenSortDialog, OpenFilterDialog);
		}
	}

	/// <summary>
	/// Chooses a confirmation panel by selection size: more than 8 units uses panel 03, 5 to 8 uses
	/// 02, and 1 to 4 uses 01. For example, 6 units shows SaleExequte02. An empty array changes
	/// nothing. The panels are only created in InitList, so this must not run before the ListInit
	/// step.
	/// </summary>
	public void SalelUnit(MonsterJoin[] mjs)
	{
		if(mjs == null) return ;

		Debug.Log("mjs.Length={0}", mjs.Length);


		if(8 < mjs.Length)	// 9以上
		{
			SetViewMode(ViewMode.SaleExequte03);
			saleExecution03.SetSalelUnit(mjs);
		}
		else if(4 < mjs.Length)	// 5以上
		{
			SetViewMode(ViewMode.SaleExequte02);
			saleExecution02.SetSalelUnit(mjs);
		}
		else if(0 < mjs.Length)	// 1以上
		{
			SetViewMode(ViewMode.SaleExequte01);
			saleExecution01.SetSalelUnit(mjs);
		}
	}

	/// <summary>
	/// Calls made outside Running are ignored, so a second tap during a request sends nothing.
	/// </summary>
	public void ReqSellInventory(int[] inventory_ids)
	{
		if(step != SaleStep.Running) return ;

		// Only one sell loader is kept on the object, so a leftover one from an earlier request is
		// destroyed before the new one is added.
		if (ljSellInventory != null) {
			UnityEngine.Object.Destroy(ljSellInventory);
		}
		ljSellInventory = base.gameObject.AddComponent<LoadJsons_SellInventory>();
		ljSellInventory.onFinish = OnSellInventoryResult;
		ljSellInventory.onError = OnSellInventoryError;
		ljSellInventory.inventory_ids.Clear();
		ljSellInventory.inventory_ids.AddRange(inventory_ids);
		CommunicationDialog();
		isSellInventoryError = false;
		// Moving to WaitSellInventory blocks further requests. The step leaves this state through
		// OnSellInventoryResult, which moves it to WaitGetInventoryList, or OnSellInventoryError.
		step = SaleStep.WaitSellInventory;
	}


	private void Attatch_SaleExecution01Prefab(VALVORIASendMessageTelegram arg)
	{
		prefabSaleExecution01 = arg.gameObject;
	}

	private void Attatch_SaleExecution02Prefab(VALVORIASendMessageTelegram arg)
	{
		prefabSaleExecution02 = arg.gameObject;
	}

	private void Attatch_SaleExecution03Prefab(VALVORIASendMessageTelegram arg)
	{
		prefabSaleExecution03 = arg.gameObject;
	}

	private void Attatch_SelectWindowPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabSelectWindow = arg.gameObject;
	}

	private void Attach_CardSelectPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabCardSelect = arg.gameObject;
	}

	/// <summary>
	/// Needs every prefab checked in WaitPrefabLoad. The list view is parented to this object's
	/// parent, while the select window and panels are parented to this object. saleList gets its
	/// receiver and bottom menu before the list and select marks are built. Each panel starts
	/// hidden until SetViewMode shows it.
	/// </summary>
	private void InitList()
	{
		var obj = ((GameObject)Instantiate(prefabListView));
		SetParent(obj, base.transform.parent);
		saleList = obj.AddComponent<MonsterSaleList>();

		obj = ((GameObject)Instantiate(prefabSelectWindow));
		SetParent(obj, base.gameObject);
		saleListBottomMenu = obj.AddComponent<MonsterSaleListBottomMenu>();

		saleList.SetReceiver(this, saleListBottomMenu);
		saleListBottomMenu.SetView(false);

		saleList.UpdateNonSelectInfo();
		saleList.CreateList(prefabCard, TrnMonsterListBase.ScrollArea.Short);
		saleList.CreateSelectMark(prefabCardSelect);

		obj = ((GameObject)Instantiate(prefabSaleExecution01));
		SetParent(obj, base.transform);
		saleExecution01 = obj.AddComponent<MonsterSaleExecution>();
		saleExecution01.SetView(false);
		saleExecution01.SetReceiver(this);

		obj = ((GameObject)Instantiate(prefabSaleExecution02));
		SetParent(obj, base.transform);
		saleExecution02 = obj.AddComponent<MonsterSaleExecution>();
		saleExecution02.SetView(false);
		saleExecution02.SetReceiver(this);

		obj = ((GameObject)Instantiate(prefabSaleExecution03));
		SetParent(obj, base.transform);
		saleExecution03 = obj.AddComponent<MonsterSaleExecution>();
		saleExecution03.SetView(false);
		saleExecution03.SetReceiver(this);
		
		obj = ((GameObject)Instantiate(prefabNormalCardDetail));
		SetParent(obj, base.transform);
		normalCardDetail = obj.AddComponent<NormalCardDetail>();
		normalCardDetail.SetView(false);
		// The detail view calls back by method name, so renaming GoToCardList breaks its back
		// button.
		normalCardDetail.SetBackButtonMethod(base.gameObject, "GoToCardList");

		obj = ((GameObject)Instantiate(prefabCardUp));
		SetParent(obj, base.transform);
		cardUpWindow = obj.AddComponent<CardUpWindow>();
		cardUpWindow.SetView(false);
		// Lets the detail view open the card-up window. DetailBack checks that window first.
		normalCardDetail.SetCardUpWindow(cardUpWindow);

		// NGUIオブジェクトの生成
		sortDialog = TrnMonsterSortDialog.CreateDialog(
			prefabDialogWindow, prefabSortScroll, prefabSortButton, TrnMonsterListBase.SortButtonText);
		
		filterDialog = TrnMonsterFilterDialog.CreateDialog(
			prefabDialogWindow, prefabFilterScroll, prefabFilterToggle, TrnMonsterListBase.FilterToggleText);
		SetParent(sortDialog.gameObject, transform);
		SetParent(filterDialog.gameObject, transform);
	}

	/// <summary>
	/// The back-key target is cleared first, so a mode with no case leaves the back key inactive.
	/// Each case sets the visibility of all seven views, because no earlier state may be left
	/// showing. Null checks allow calls before InitList has created the views.
	/// </summary>
	private void SetViewMode(ViewMode mode)
	{
		onBackKeyMethod = null;
		
		switch(mode)
		{
		case ViewMode.CardList:
			CardDetailOn = mode;
			
			if(saleExecution01 != null) saleExecution01.SetView(false);
			if(saleExecution02 != null) saleExecution02.SetView(false);
			if(saleExecution03 != null) saleExecution03.SetView(false);
			if(saleList != null) saleList.SetView(true);
			if(saleListTopMenu != null) saleListTopMenu.SetView(true);
			if(saleListBottomMenu != null) saleListBottomMenu.SetView(true);
			if(normalCardDetail != null) normalCardDetail.SetView(false);

			onBackKeyMethod = "OnBackButton";
			break;


		// This case leaves CardDetailOn unchanged, so leaving the detail goes back to the view
		// stored there.
		case ViewMode.NormalCardDetail:
			if(saleExecution01 != null) saleExecution01.SetView(false);
			if(saleExecution02 != null) saleExecution02.SetView(false);
			if(saleExecution03 != null) saleExecution03.SetView(false);
			if(saleList != null) saleList.SetView(false);
			if(saleListTopMenu != null) saleListTopMenu.SetView(false);
			if(saleListBottomMenu != null) saleListBottomMenu.SetView(false);
			if(normalCardDetail != null) normalCardDetail.SetView(true);

			onBackKeyMethod = "DetailBack";
			break;


		case ViewMode.SaleExequte01:
			nowView = mode;

			if(saleExecution01 != null) saleExecution01.SetView(true);
			if(saleExecution02 != null) saleExecution02.SetView(false);
			if(saleExecution03 != null) saleExecution03.SetView(false);
			if(saleList != null) saleList.SetView(true);
			if(saleListTopMenu != null) saleListTopMenu.SetView(true);
			if(saleListBottomMenu != null) saleListBottomMenu.SetView(true);
			if(normalCardDetail != null) normalCardDetail.SetView(false);

			onBackKeyMethod = "GoToCardList";
			break;

		case ViewMode.SaleExequte02:
			nowView = mode;

			if(saleExecution01 != null) saleExecution01.SetView(false);
			if(saleExecution02 != null) saleExecution02.SetView(true);
			if(saleExecution03 != null) saleExecution03.SetView(false);
			if(saleList != null) saleList.SetView(true);
			if(saleListTopMenu != null) saleListTopMenu.SetView(true);
			if(saleListBottomMenu != null) saleListBottomMenu.SetView(true);
			if(normalCardDetail != null) normalCardDetail.SetView(false);

			onBackKeyMethod = "GoToCardList";
			break;

		case ViewMode.SaleExequte03:
			nowView = mode;

			if(saleExecution01 != null) saleExecution01.SetView(false);
			if(saleExecution02 != null) saleExecution02.SetView(false);
			if(saleExecution03 != null) saleExecution03.SetView(true);
			if(saleList != null) saleList.SetView(true);
			if(saleListTopMenu != null) saleListTopMenu.SetView(true);
			if(saleListBottomMenu != null) saleListBottomMenu.SetView(true);
			if(normalCardDetail != null) normalCardDetail.SetView(false);

			onBackKeyMethod = "GoToCardList";
			break;
		}
	}

	private void GoToCardList()
	{
		SetViewMode(ViewMode.CardList);
	}

	/// <summary>
	/// The result argument is not used. After a sale the screen simply returns to the card list.
	/// </summary>
	private void GoToSellResult(SellInventoryResult result=null)
	{
		SetViewMode(ViewMode.CardList);	
	}

	/// <summary>
	/// A back press on the detail view first closes an open card-up window. Only a second press
	/// leaves the detail view and shows the lobby footer again.
	/// </summary>
	private void DetailBack()
	{
		if(cardUpWindow.gameObject.activeSelf)
		{
			cardUpWindow.SetView(false);
		}
		else
		{
			SetViewMode(CardDetailOn);
			LobbyFooterController.SetVisibilty(true);
		}
	}

	bool CheckUserInventoryId(MonsterJoin mj, int user_inventory_id)
	{
		if(mj != null && mj.trn != null) return (mj.trn.userInventoryId == user_inventory_id);
		return false;
	}

	/// <summary>
	/// Starts a reload of the monster data. updateControll then waits in WaitGetInventoryList until
	/// that data reports loaded before rebuilding the list.
	/// </summary>
	void OnSellInventoryResult(SellInventoryResult result)
	{
		MonsterManager.Reload();
		step = SaleStep.WaitGetInventoryList;
	}

	/// <summary>
	/// Going back to Running lets the player send the request again. The list is not refreshed.
	/// </summary>
	void OnSellInventoryError()
	{
		isSellInventoryError = true;
		step = SaleStep.Running;
	}

	void CommunicationDialog()
	{
	}

	private void OpenSortDialog()
	{
		sortDialog.OpenDialog(saleList);
	}

	private void OpenFilterDialog()
	{
		filterDialog.OpenDialog(saleList);
	}

	void OnBackButton()
	{
		SendMessage("Event_Select_Back");
	}
	
	/// <summary>
	/// Advances the sale tutorial by at most one stage per frame. The text window, then the page,
	/// then the second text window each wait for a tap and a close. Check waits until
	/// prefabTutorialObject exists and skips to End when the saved sale flag is already set.
	/// Wait_03 sets and saves that flag once the tutorial window is inactive, so the tutorial is
	/// shown only once.
	/// </summary>
	void updateTutorialStep()
	{
		switch( tutorial )
		{
			case TutorialStep.Check:
				if(prefabTutorialObject!=null)
				{
					if( !APEvent_Lobby.tutorial_data.sale )
					{
						createTutorialWindow( TutorialWindowController.eTutorialDrawStep.TEXT_SALE_01, TutorialWindowController.eTutorialDrawStep.NONE );
						tutorial = TutorialStep.Text_01;
					}
					else
					{
						tutorial = TutorialStep.End;
					}
				}
				break;
			case TutorialStep.Text_01:
				if( tapTutorialWindow(0.5f)  )
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
					requestCloseTutorialWindow();
					tutorial = TutorialStep.Wait_01;	
				}
				break;
			case TutorialStep.Wait_01:
				if( endOutTutorialWindow() )
				{
					updateTutorialWindow( TutorialWindowController.eTutorialDrawStep.NONE, TutorialWindowController.eTutorialDrawStep.LOBBY_SALE,0 );
					tutorial = TutorialStep.Page_01;
				}
				break;
			case TutorialStep.Page_01:
				if( tapTutorialWindow(0.5f)  )
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
					requestCloseTutorialWindow();
					tutorial = TutorialStep.Wait_02;	
				}
				break;
			case TutorialStep.Wait_02:
				if( endOutTutorialWindow() )
				{
					updateTutorialWindow( TutorialWindowController.eTutorialDrawStep.TEXT_SALE_02, TutorialWindowController.eTutorialDrawStep.NONE,0 );
					tutorial = TutorialStep.Text_02;	
				}
				break;
			case TutorialStep.Text_02:
				if( tapTutorialWindow(0.5f) )
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
					requestEndTutorialWindow();
					tutorial = TutorialStep.Wait_03;	
				}
				break;
			case TutorialStep.Wait_03:
				if( SystemBase<LobbyTutorialSystem>.Instance!=null && !SystemBase<LobbyTutorialSystem>.Instance.mIsWindowActive )
				{
					APEvent_Lobby.tutorial_data.sale = true;
					APEvent_Lobby.SaveSetting_Save();
			
					tutorial = TutorialStep.End;
				}
				break;
			case TutorialStep.End:
				break;
		}
	}

	/// <summary>
	/// The step machine starts by waiting for prefabs, and the tutorial starts at its Check stage.
	/// </summary>
	protected override void awakeControll ()
	{
		step = SaleStep.WaitPrefabLoad;

		gameObject.AddComponent<APEvent_Lobby_MonsterSale>();
		tutorial = TutorialStep.Check;
	}


	protected override void startControll ()
	{

	}

	/// <summary>
	/// The tutorial advances before the step machine, and back-key handling runs last, each frame.
	/// </summary>
	protected override void updateControll ()
	{
		updateTutorialStep();
		switch(step)
		{
		case SaleStep.WaitPrefabLoad:
			// All five prefab groups must be present, because InitList instantiates every one of
			// them unchecked.
			if(IsReadyListPrefab && IsReadyDetailPrefab && IsReadyExecutionPregab && IsReadySortDialogPrefab && IsReadyFilterDialogPrefab){
				step = SaleStep.ListInit;
			} 
			break;

		case SaleStep.ListInit:
			// lobbyclass stays null until this step. The back-key block below checks for null
			// because it also runs during WaitPrefabLoad.
			lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterSale>();

			// Setup waits until the lobby state raises startMenu. Clearing the flag afterwards
			// keeps the Running case from treating the same entry as a new one.
			if(lobbyclass.startMenu)
			{
				InitList();

				SetViewMode(ViewMode.CardList);

				if(saleList != null)
					saleList.UpdateNonSelectInfo();

				step = SaleStep.Running;

				lobbyclass.startMenu = false;
			}
			break;

		case SaleStep.WaitGetInventoryList:
			// Setting the step to Running first keeps this block from running again on later
			// frames. The list is then rebuilt from the reloaded data, and the panel goes back to
			// the card list.
			if(ILoadJsonUserDefault<JsonData_TrnMonster>.GetInstance().isLoaded())
			{
				step = SaleStep.Running;
				DialogController.setActive(false,false);
				if(saleList != null)
					saleList.ResetMultiSelect();

				if(saleList != null)
					saleList.UpdateList(prefabCard);

				if(saleListTopMenu != null)
					saleListTopMenu.UpdateNumLabel();
				
				GoToSellResult();
			}
			break;

		case SaleStep.Running:	

			// When the screen is entered again, filters, selection and view are reset and the list
			// is rebuilt from current data.
			if(lobbyclass.startMenu)
			{
				SetViewMode(ViewMode.CardList);

				if(saleList != null)
				{
					saleList.ResetFilterFlag();

					saleList.ResetMultiSelect();

					saleList.UpdateNonSelectInfo();

					saleList.UpdateList(prefabCard);
				}

				if(saleListTopMenu != null)
					saleListTopMenu.UpdateNumLabel();

				lobbyclass.startMenu = false;
			}

			break;
		}	
		// The flag is cleared before the tutorial check, so a back press during the tutorial is
		// thrown away rather than saved for later. An open sort dialog closes first, then an open
		// filter dialog, and only then does the current view's back method run.
		if(lobbyclass != null && lobbyclass.onBackKey)
		{
			lobbyclass.onBackKey = false;
			if(tutorial!=TutorialStep.End) return ;
			if(TrnMonsterSortDialog.IsActiveDialog)
			{
				sortDialog.onCloseButton();
			}
			else if(TrnMonsterFilterDialog.IsActiveDialog)
			{
				filterDialog.onCloseButton();
			}
			else if(onBackKeyMethod!=null)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
				SendMessage(onBackKeyMethod);	
			}
		}
	}

	protected override void destroyControll ()
	{
	}

	/// <summary>
	/// Only the Normal detail mode switches the view. Any other mode leaves the screen unchanged.
	/// </summary>
	protected override void SetDetailView(DetailMode mode)
	{
		switch(mode)
		{
		case DetailMode.Normal:
			SetViewMode(ViewMode.NormalCardDetail);
			break;

		default:
			break;
		}
	}
}
