/*
 * Runs the evolution (limit-break) screen as a state machine advanced once per frame by
 * updateControll. It first waits until the Attatch_ handlers and the base class have supplied
 * every prefab, then builds all panels and dialogs once the lobby state raises startMenu, and then
 * stays in Running. ReqEvolveInventory spawns a hidden drama object and a
 * LoadJsons_LimitbreakInventory component, whose onFinish callback stores the result and reloads
 * monster data. WaitGetInventoryList then polls until the monster data has loaded, and either
 * plays the drama or shows an error dialog. SetViewMode picks the visible panel and the method
 * name the back key sends through SendMessage, while a tutorial sequence runs alongside and holds
 * back-key handling until it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// prefabListView, prefabCard, prefabNormalCardDetail, prefabCardUp, normalCardDetail,
/// cardUpWindow, tutorial and the dialog prefabs are used here but declared in MonsterMenuRoot.
/// </summary>
public class MonsterEvolution : MonsterMenuRoot
{
	// 画面の状態
	public enum ViewMode
	{
		CardList,
		EvolutionExequte,
		NormalCardDetail,
		EvolutionDrama,
		EvolutionResult,
		StrengtheningEvolutionResult,//強化進化
	}

	// 処理のステップ
	public enum EvolutionStep
	{
		WaitPrefabLoad,		// Prefabのロード待ち
		ListInit,			// リストの処理
		WaitEvolveInventory,// 進化リクエスト開始
		WaitGetInventoryList,//リロード待ち
		Running,			// 処理中
	}

	// 現在表示しているパネル
	protected	ViewMode CardDetailOn ;
	protected EvolutionStep step;
	/// <summary>
	/// Name of a method on this GameObject that is invoked through SendMessage when the back key is
	/// pressed; null means the back key does nothing beyond closing open dialogs.
	/// </summary>
	private	string onBackKeyMethod;

	// 進化
	LoadJsons_LimitbreakInventory ljLimitbreakInventory;
	/// <summary>
	/// Stays null until OnEvolveInventoryResult runs. A null value when the monster reload finishes
	/// is treated as a failed request and leads to the error dialog.
	/// </summary>
	LimitbreakInventoryResult resultLimitbreakInventory;

    /// <summary>
    /// Set by GoToResult right after an evolution so that SetDetailView opens the result panel
    /// instead of the normal detail; it is cleared whenever the card list is shown again.
    /// </summary>
    bool	LimitbreakFinish;

	// 進化一覧
	protected MonsterEvolutionExecution evolutionExecution;		// 進化詳細
	protected MonsterEvolutionList evolutionList;				// 進化対象リスト
	protected MonsterEvolutionListTopMenu evolutionListTopMenu;	// 進化対象リスト
	// 演出
	protected MonsterEvolutionDrama evolutionDrama;

	//  ダイアログ
	protected TrnMonsterSortDialog sortDialog;
	protected TrnMonsterFilterDialog filterDialog;
	
	private LLState_Lobby_MonsterShinka lobbyclass;

	#region プレファブ
	protected Object prefabEvolutionExecution = null;
	protected Object prefabDrama = null;	// 演出

	// 強化結果
	protected Object prefabStrengtheningResult = null;
	protected MonsterLimitBreakResult limitbreakResult;
	protected GameObject dramaAnim;

	#endregion

	#region 各プレハブの読み込み待ち確認
	/// <summary>
	/// Each readiness property relies on Unity's Object-to-bool conversion, which is false for a
	/// null or destroyed object, so a property is true only when every listed prefab is present.
	/// </summary>
	protected bool IsReadySortDialogPrefab{
		get{
			return prefabDialogWindow && prefabSortScroll && prefabSortButton;
		}
	}
	protected bool IsReadyFilterDialogPrefab{
		get{
			return prefabDialogWindow && prefabFilterScroll && prefabFilterToggle;
		}
	}
	protected bool IsReadyExecutionPregab {
		get { return prefabEvolutionExecution; }
	}
	protected bool IsReadyDetailPrefab {
		get { return prefabNormalCardDetail && prefabCardUp; }
	}
	protected bool IsReadyDetailPrefab2 {
		get { return prefabNormalCardDetail && prefabCardUp; }
	}
	protected bool IsReadyListPrefab {
		get { return prefabListView && prefabCard; }
	}
	protected bool IsReadyResultPrefab{
		get { return prefabStrengtheningResult; }
	}
	#endregion

	#region ListTopMenu
	/// <summary>
	/// Connects the top menu's sort and filter buttons to OpenSortDialog and OpenFilterDialog,
	/// which use sortDialog, filterDialog and evolutionList; those exist only after InitList has
	/// run.
	/// </summary>
	public void SetEvolutionListTopMenu(MonsterEvolutionListTopMenu menu)
	{
		evolutionListTopMenu = menu;

		if( evolutionListTopMenu != null ) {
			evolutionListTopMenu.SetSortAndFilterDialogMethod( OpenSortDialog, OpenFilterDialog );
		}
	}
	#endregion

	// 選択した玩具で進化
	public void SelectUnitEvolution(MonsterJoin mj, EvolutionConfirmationData data)
	{
		// 進化用パネルに切り替え
		SetViewMode(ViewMode.EvolutionExequte);
		// 進化実行パネルに選択、進化データをセット
		evolutionExecution.SetUnitData(mj,data);
	}

	// 進化リクエスト
	public void ReqEvolveInventory(int base_id,string[] material_ids)
	{
		// Requests are ignored before setup finishes and while an earlier request is still
		// pending, so repeated taps cannot start overlapping requests.
		if(step != EvolutionStep.Running)return;

		// Removes the previous request component and drama object so that only one of each exists
		// at a time.
		if( ljLimitbreakInventory != null ) Destroy(ljLimitbreakInventory);
		if( dramaAnim != null ) Destroy(dramaAnim);

		//演出プレハブ生成
		dramaAnim = Instantiate(prefabDrama) as GameObject;
		UIControllBase.SetParent(dramaAnim,transform);
		evolutionDrama = dramaAnim.AddComponent<MonsterEvolutionDrama>();
		// The drama stays hidden here; updateControll plays it only after the server result and
		// the reloaded monster data are both available.
		evolutionDrama.SetView(false);
		evolutionDrama.SetReceiver(this);
		evolutionDrama.SetMonster(base_id,material_ids);
		
		// 送信処理
		ljLimitbreakInventory = gameObject.AddComponent<LoadJsons_LimitbreakInventory>();
		// The callback is what moves the state machine onward. base_id is read later by GoToResult
		// to show the result for this unit.
		ljLimitbreakInventory.onFinish = OnEvolveInventoryResult;
		ljLimitbreakInventory.base_id = base_id;
		
		// Cleared so that a result from an earlier request cannot be mistaken for success of this
		// one.
		resultLimitbreakInventory = null;
		
		// ステップを進める
		step = EvolutionStep.WaitEvolveInventory;
	}
	#region プレハブセットアップ
	/// <summary>
	/// These handlers only store the prefab; the WaitPrefabLoad step in updateControll checks these
	/// fields to decide when setup can begin.
	/// </summary>
	private void Attatch_EvolutionExecutionPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabEvolutionExecution = arg.gameObject;
	}
	
	
	private void Attatch_EvolutionDramaPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabDrama = arg.gameObject;
	}
	
	private void Attatch_StrengtheningResultPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabStrengtheningResult = arg.gameObject;
	}
	#endregion
	
	/// <summary>
	/// Builds every panel once. The list is created first because the execution panel and the list
	/// each receive a reference to the other. The card-up window is created after the detail panel
	/// because it is handed to it. The list is parented to this object's parent and the other
	/// panels to this object. All panels start hidden until SetViewMode chooses one.
	/// </summary>
	private void InitList(){
		// 進化一覧の作成
		GameObject buffer = Instantiate( prefabListView ) as GameObject;
		UIControllBase.SetParent( buffer, transform.parent );
		evolutionList = buffer.AddComponent<MonsterEvolutionList>();
		
		evolutionList.CreateList(prefabCard,TrnMonsterListBase.ScrollArea.Normal);
		
		// 進化実行パネルの作成
		buffer = Instantiate( prefabEvolutionExecution ) as GameObject;
		UIControllBase.SetParent( buffer, transform );
		evolutionExecution = buffer.AddComponent<MonsterEvolutionExecution>();
		evolutionExecution.SetView(false);
		evolutionExecution.SetReceiver( this, evolutionList);	// 進化対象リストへの参照
		evolutionExecution.SetBackButtonMethod(gameObject,"GoToCardList");
		evolutionList.SetReceiver(this, evolutionExecution);
		
		// カード画像詳細パネルの作成
		buffer = Instantiate( prefabNormalCardDetail ) as GameObject;
		UIControllBase.SetParent( buffer, transform );
		normalCardDetail = buffer.AddComponent<NormalCardDetail>();
		normalCardDetail.SetView(false);
		normalCardDetail.SetBackButtonMethod(gameObject,"GoToCardList");
		
		// 最大Lv時のセット
		buffer = Instantiate( prefabCardUp ) as GameObject;
		UIControllBase.SetParent( buffer, transform );
		cardUpWindow = buffer.AddComponent<CardUpWindow>();
		cardUpWindow.SetView(false);
		normalCardDetail.SetCardUpWindow(cardUpWindow);
		
		//強化詳細パネルの作成
		buffer = Instantiate( prefabStrengtheningResult ) as GameObject;
		UIControllBase.SetParent( buffer, transform );
		limitbreakResult = buffer.AddComponent<MonsterLimitBreakResult>();
		limitbreakResult.SetView(false);
		limitbreakResult.SetReceiver(this);
		
		
		// ソート用ダイアログ
		sortDialog = TrnMonsterSortDialog.CreateDialog(
			prefabDialogWindow,prefabSortScroll,prefabSortButton,TrnMonsterListBase.SortButtonText);
		
		// フィルター用ダイアログ
		filterDialog = TrnMonsterFilterDialog.CreateDialog(
			prefabDialogWindow,prefabFilterScroll,prefabFilterToggle,TrnMonsterListBase.FilterToggleText);
		
		// CreateDialog builds the dialogs without a parent set here, so they are moved under this
		// object afterwards.
		UIControllBase.SetParent( sortDialog.gameObject, transform );
		UIControllBase.SetParent( filterDialog.gameObject, transform );
	}
	
	// 表示パネルモードに応じて表示状態の切り替え
	private void SetViewMode(ViewMode mode)
	{
		// Cleared first so that any mode that does not assign it, such as EvolutionDrama, leaves
		// the back key inactive.
		onBackKeyMethod = null;
		
		switch(mode)
		{
		case ViewMode.CardList:
			CardDetailOn = mode;
			LimitbreakFinish = false;
			
			if(evolutionExecution != null)evolutionExecution.SetView(false);
			if(evolutionList != null)evolutionList.SetView(true);
			if(evolutionListTopMenu != null)evolutionListTopMenu.SetView(true);
			if(normalCardDetail != null)
			{
				normalCardDetail.SetView(false);
				// The detail panel's back button is reset to the list because the EvolutionExequte
				// branch redirects it to the execution panel.
				normalCardDetail.SetBackButtonMethod(gameObject, "GoToCardList");
			}
			if(limitbreakResult != null)limitbreakResult.SetView(false);
			
			onBackKeyMethod = "OnBackButton";
			break;
			
		// CardDetailOn is left unchanged here, so DetailBack can return to whichever of list or
		// execution panel the detail was opened from.
		case ViewMode.NormalCardDetail:
			if(evolutionExecution != null)evolutionExecution.SetView(false);
			if(evolutionList != null)evolutionList.SetView(false);
			if(evolutionListTopMenu != null)evolutionListTopMenu.SetView(false);
			if(normalCardDetail != null)normalCardDetail.SetView(true);
			if(limitbreakResult != null)limitbreakResult.SetView(false);
			onBackKeyMethod = "DetailBack";
            break;
			
		// No back-key method is set, so the back key is ignored while the drama plays.
		case ViewMode.EvolutionDrama:
			if(evolutionExecution != null)evolutionExecution.SetView(false);
			if(evolutionList != null)evolutionList.SetView(false);
			if(evolutionListTopMenu != null)evolutionListTopMenu.SetView(false);
			if(normalCardDetail != null)
			{
				normalCardDetail.SetView(false);
				normalCardDetail.SetBackButtonMethod(gameObject, "GoToCardList");
			}
			if(limitbreakResult != null)limitbreakResult.SetView(false);
			break;
			
		case ViewMode.EvolutionExequte:
			CardDetailOn = mode;
			if(evolutionExecution != null)evolutionExecution.SetView(true);
			if(evolutionList != null)evolutionList.SetView(false);
			if(evolutionListTopMenu != null)evolutionListTopMenu.SetView(false);
			if(normalCardDetail != null)
			{
				normalCardDetail.SetView(false);
				// A detail opened from the execution panel returns to the execution panel instead
				// of the list.
				normalCardDetail.SetBackButtonMethod(gameObject, "GoToEvolutionExequte");
			}
			if(limitbreakResult != null)limitbreakResult.SetView(false);
			onBackKeyMethod = "GoToCardList";
			break;
			
		case ViewMode.EvolutionResult:
			if(evolutionExecution != null)evolutionExecution.SetView(false);
			if(evolutionList != null)evolutionList.SetView(false);
			if(evolutionListTopMenu != null)evolutionListTopMenu.SetView(false);
			if(normalCardDetail != null)normalCardDetail.SetView(false);
			if(limitbreakResult != null)limitbreakResult.SetView(true);
			onBackKeyMethod = "GoToCardList";
			break;
		}
	}
	
	
	private void GoToCardList()
	{
		SetViewMode(ViewMode.CardList);
	}
	
	private void GoToEvolutionExequte()
	{
		SetViewMode(ViewMode.EvolutionExequte);
	}

	/// <summary>
	/// The first back press closes the card-up window if it is open. A later press restores
	/// CardDetailOn; for example, a detail opened from the execution panel returns to
	/// EvolutionExequte.
	/// </summary>
	private void DetailBack()
	{
		if( cardUpWindow.gameObject.activeSelf ) {
			cardUpWindow.SetView( false );
			return;
		}
		
		SetViewMode(CardDetailOn);

		LobbyFooterController.SetVisibilty(true);
	}
	
	
	/// <summary>
	/// True only when mj, mj.trn and the matching inventory id are all present.
	/// </summary>
	private bool CheckUserInventoryId(MonsterJoin mj,int user_inventory_id){
		return mj != null && mj.trn != null && mj.trn.userInventoryId == user_inventory_id;
	}
	
	/// <summary>
	/// Passes the unit id to the result panel, then calls SetDetailView(Normal), which opens
	/// EvolutionResult because GoToResult has already set LimitbreakFinish.
	/// </summary>
	private void GoToCardResult(int user_inventory_id){
		
		limitbreakResult.SetResultParam(user_inventory_id);
		SetDetailView(DetailMode.Normal);
	}
	
	/// <summary>
	/// Shows the footer and profile again, since they are hidden when the drama starts. It marks
	/// the evolution as finished before GoToCardResult so the result panel is chosen, then rebuilds
	/// the list with filters reset and clears the selected unit.
	/// </summary>
	private void GoToResult()
	{
		LobbyFooterController.SetVisibilty(true);
		ParameterUserProfile.SetVisibilty(true);

		
		// 限界突破が完了した
		LimitbreakFinish = true;
		evolutionList.ListReset();
		
		if( evolutionList != null ) {
			evolutionList.ResetFilterFlag();
			evolutionList.UpdateList( prefabCard );
		}
		
		if( evolutionExecution != null ) {
			evolutionExecution.ResetUnitData();
		}
		
		if( ljLimitbreakInventory != null )
		{
			GoToCardResult( ljLimitbreakInventory.base_id );
		}
	}
	
	/// <summary>
	/// The result may be null. The monster reload always starts, and the WaitGetInventoryList step
	/// decides between drama and error once the reload has finished.
	/// </summary>
	private void OnEvolveInventoryResult(LimitbreakInventoryResult result)
	{
		resultLimitbreakInventory = result;
		
		MonsterManager.Reload();
		// ステップを進める
		step = EvolutionStep.WaitGetInventoryList;
	}
	
	/// <summary>
	/// Starts the state machine at prefab loading and the tutorial at its check step.
	/// </summary>
	protected override void awakeControll(){
		
		gameObject.AddComponent<APEvent_Lobby_MonsterShinka>();
		step = EvolutionStep.WaitPrefabLoad;
		LimitbreakFinish = false;
		tutorial = TutorialStep.Check;
		
	}
	
	protected override void startControll(){
	}
	
	/// <summary>
	/// Sends the back event to the components on this same GameObject rather than changing panels
	/// here.
	/// </summary>
	private void OnBackButton()
	{
		LimitbreakFinish = false;
		SendMessage("Event_Select_Back");
	}
	private void OpenSortDialog()
	{
		sortDialog.OpenDialog( evolutionList );
	}
	private void OpenFilterDialog()
	{
		filterDialog.OpenDialog( evolutionList );
	}
	
	/// <summary>
	/// Each tutorial stage advances either on a tap (tapTutorialWindow with 0.5f) or when the
	/// closing window has finished, in the order text, page, text. Check waits while
	/// prefabTutorialObject is null. When the tutorial completes, the limitbreak flag is saved so
	/// that Check skips the tutorial on later visits.
	/// </summary>
	private void updateTutorialStep()
	{
		switch( tutorial ) {
		case TutorialStep.Check:		// チュートリアルを開始するかをチェック
			if( prefabTutorialObject != null ) {
				// チュートリアルを見ていない場合
				if( !APEvent_Lobby.tutorial_data.limitbreak )
				{
					SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
					
					createTutorialWindow(
						TutorialWindowController.eTutorialDrawStep.TEXT_LIMITBREAK_01,
						TutorialWindowController.eTutorialDrawStep.NONE
					);
					
					tutorial = TutorialStep.Text_01;
				}
				else 
				{
					tutorial = TutorialStep.End;
				}
			}
			break;
		case TutorialStep.Text_01:	// 最初のテキスト
			if( tapTutorialWindow( 0.5f ) ) {
				SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
				requestCloseTutorialWindow();
				tutorial = TutorialStep.Wait_01;
			}
			break;
		case TutorialStep.Wait_01:	// チュートリアル終了待ち
			if( endOutTutorialWindow() ) {
				updateTutorialWindow(
					TutorialWindowController.eTutorialDrawStep.NONE,
					TutorialWindowController.eTutorialDrawStep.LOBBY_LIMITBREAK,
					0
				);
				
				tutorial = TutorialStep.Page_01;
			}
			break;
		case TutorialStep.Page_01:	// チュートリアルページ
			if( tapTutorialWindow( 0.5f ) ) {
				SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
				requestCloseTutorialWindow();
				tutorial = TutorialStep.Wait_02;
			}
			break;
		case TutorialStep.Wait_02:	// チュートリアル終了待ち
			if( endOutTutorialWindow() ) {
				updateTutorialWindow(
					TutorialWindowController.eTutorialDrawStep.TEXT_LIMITBREAK_02,
					TutorialWindowController.eTutorialDrawStep.NONE,
					0
				);
				
				tutorial = TutorialStep.Text_02;
			}
			break;
		case TutorialStep.Text_02:	// 最後のテキスト
			if( tapTutorialWindow( 0.5f ) ) {
				SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
				requestEndTutorialWindow();
				tutorial = TutorialStep.Wait_03;
			}
			break;
		case TutorialStep.Wait_03:	// チュートリアル終了待ち
			// Finishes only when the lobby tutorial system exists and its window is no longer
			// active; then it saves the flag and unblocks the back key.
			if( SystemBase<LobbyTutorialSystem>.Instance != null &&
				!SystemBase<LobbyTutorialSystem>.Instance.mIsWindowActive ) {
				APEvent_Lobby.tutorial_data.limitbreak = true;
				APEvent_Lobby.SaveSetting_Save();
				
				tutorial = TutorialStep.End;
			}
			break;
		case TutorialStep.End:
			break;
		}
	}
	
	// 毎フレーム呼ばれるので、必要なものから順にロードを確認する
	protected override void updateControll(){
		
		// The tutorial is advanced every frame, before the step switch and whatever the current
		// step is.
		updateTutorialStep();
		switch(step){
		case EvolutionStep.WaitPrefabLoad:
			// Every group must be loaded because InitList instantiates every one of them;
			// missing any would make Instantiate fail there.
			if( IsReadyListPrefab && IsReadyDetailPrefab2 && IsReadyExecutionPregab && IsReadyResultPrefab &&
				IsReadySortDialogPrefab && IsReadyFilterDialogPrefab ) {
				step = EvolutionStep.ListInit;
			}
			break;
		case EvolutionStep.ListInit:
			// The lobby state is fetched again each frame until startMenu is raised. InitList runs
			// only once because the step then moves to Running.
			lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterShinka>();
			if( lobbyclass.startMenu ) {
				InitList();
				SetViewMode( ViewMode.CardList );
				step = EvolutionStep.Running;
				lobbyclass.startMenu = false;
			}
			break;
		case EvolutionStep.WaitGetInventoryList:
			// Polls the shared monster data that MonsterManager.Reload refreshes; the step moves
			// to Running as soon as it is loaded.
			if(ILoadJsonUserDefault<JsonData_TrnMonster>.GetInstance().isLoaded()){
				step = EvolutionStep.Running;
				
				DialogController.setActive(false,false);
				
				if(evolutionList != null){
					evolutionList.ResetList();
				}
				if( evolutionListTopMenu != null )
				{
					evolutionListTopMenu.UpdateNumLabel();
				}
				//check failure
				if( evolutionDrama != null && resultLimitbreakInventory != null ) {
					
					// Success needs both a drama object and a non-null server result. The footer
					// and profile are hidden until GoToResult restores them.
					SetViewMode( ViewMode.EvolutionDrama );
					LobbyFooterController.SetVisibilty(false);
					ParameterUserProfile.SetVisibilty(false);
					
					// 演出再生
					evolutionDrama.Play();
				}
				else 
				{
					// The message is expected to have at least three comma-separated parts: the
					// first two become the dialog texts and the third becomes the submit button
					// label.
					string[] buffer = Messages.@get( transform, "MonsterEvolution.EvolutionResultError" ).Split(',');
					
					if( buffer != null ) {
						Dictionary<DialogController.selector,DialogController.Customize> detail =
							new Dictionary<DialogController.selector, DialogController.Customize> ();
						
						detail.Add(
							DialogController.selector.submit,
							new DialogController.Customize() {
								text = buffer[2],
								action = () =>
								{
									// Confirming the error returns to a fresh card list with the
									// selection cleared, matching the state GoToResult leaves
									// behind except that no result is shown.
									if( evolutionList != null ) {
										evolutionList.ResetFilterFlag();
										evolutionList.UpdateList( prefabCard );
									}
									
									if( evolutionExecution != null )
									{
										evolutionExecution.ResetUnitData();
									}
									
									SetViewMode( ViewMode.CardList );
									step = EvolutionStep.Running;
									
									DialogController.setActive( false, false );
								}
							}
						);
						
						DialogController.setActive(
							new string[]{ buffer[0], buffer[1] },
							detail
						);
					}
					else {
						if( evolutionList != null ) {
							evolutionList.ResetFilterFlag();
							evolutionList.UpdateList( prefabCard );
						}
						
						if( evolutionExecution != null ) {
							evolutionExecution.ResetUnitData();
						}
						
						SetViewMode( ViewMode.CardList );
						step = EvolutionStep.Running;
						
						DialogController.setActive(false,false);
					}
				}
			}
			break;
		case EvolutionStep.Running:
			// The lobby raises startMenu again when the menu is reopened, so the list is rebuilt
			// with filters reset and the count label refreshed.
			if( lobbyclass.startMenu ) {
				
				//List再作成
				SetViewMode(ViewMode.CardList);
				if(evolutionListTopMenu != null )evolutionListTopMenu.UpdateNumLabel();
				if(evolutionList != null )
				{
					evolutionList.ResetFilterFlag();
					evolutionList.UpdateList( prefabCard );
				}
				
				lobbyclass.startMenu = false;
			}
			break;
		}
		
		// The back-key flag is consumed every frame even during the tutorial, so a press made
		// during the tutorial is dropped rather than queued. Open sort or filter dialogs are
		// closed before onBackKeyMethod is used.
		if( lobbyclass != null && lobbyclass.onBackKey ) {
			lobbyclass.onBackKey = false;
			
			if( tutorial != TutorialStep.End ) return;
			
			// ソートダイアログが開いている
			if( TrnMonsterSortDialog.IsActiveDialog ) {
				sortDialog.onCloseButton();
				return;
			}
			// フィルター用ダイアログが開いている
			if( TrnMonsterFilterDialog.IsActiveDialog ) {
				filterDialog.onCloseButton();
				return;
			}
			
			// 戻るボタンを押した
			if( onBackKeyMethod != null ) {
				SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel",null);
				SendMessage( onBackKeyMethod );
				return;
			}
		}
	}
	/// <summary>
	/// Returns to the card list with the same panel changes as the CardList branch of SetViewMode,
	/// plays the cancel sound, and leaves onBackKeyMethod as it was.
	/// </summary>
	public void BuckKeyMethodDone()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel",null);
		CardDetailOn = ViewMode.CardList;
		LimitbreakFinish =false;
		if(evolutionExecution != null){
			evolutionExecution.SetView(false);
		}
		if(evolutionList != null){
			evolutionList.SetView(true);
		}
		if( evolutionListTopMenu != null ) {
			evolutionListTopMenu.SetView( true );
		}
		if(normalCardDetail != null){
			normalCardDetail.SetView(false);
			normalCardDetail.SetBackButtonMethod(gameObject, "GoToCardList");
		}
		if( limitbreakResult != null ) {
			limitbreakResult.SetView(false);
		}
	}
	
	
	protected override void destroyControll(){
		
		
	}
	
	/// <summary>
	/// Only DetailMode.Normal is handled; any other mode leaves the panels as they are.
	/// </summary>
	protected override void SetDetailView(DetailMode mode){
		switch(mode)
		{
		case DetailMode.Normal:
			// 強化直後なら、進化の結果を開く
			if( LimitbreakFinish ) {
				SetViewMode(ViewMode.EvolutionResult);
			}
			else {
				SetViewMode(ViewMode.NormalCardDetail);
			}
			break;
		}
	}
	
	/// <summary>
	/// Adds Time.deltaTime once per frame until WaitTime is reached, then requests the voice. For
	/// example, WaitTime 1.0 at 60 fps plays after about 60 frames, while a WaitTime of 0 plays on
	/// the first step without waiting.
	/// </summary>
	IEnumerator DelayVoice(string VoiceName, string BundleName, float WaitTime)
	{
		float Timer = 0;
		while (Timer < WaitTime)
		{
			Timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		SystemBase<AudioManager2>.Instance.ReqVoice(VoiceName, BundleName, null);
		yield break;
	}
}
