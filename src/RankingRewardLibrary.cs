/*
 * Runs the ranking-reward library screen as a per-frame step machine. It waits until the detail
 * and card-up prefabs are available. Once the lobby state's startMenu flag is set, it builds both
 * windows under this transform, shows the card list and clears the flag. SetViewMode switches
 * between the reward list and the normal card detail, and records which method name the back key
 * should call. Each frame, updateControll consumes the lobby's onBackKey flag and sends that name
 * through SendMessage, but only when the reward menu reports it is ready.
 */
using UnityEngine;

/// <summary>
/// ランキング報酬確定図鑑.
/// </summary>
public class RankingRewardLibrary : MonsterMenuRoot
{
	/* enum ----------------------------------------- */

	public enum LibraryStep
	{
		/// <summary>
		/// Steps only move forward (WaitPrefabLoad, then ListInit, then Running) inside
		/// updateControll, and no code returns to an earlier step.
		/// </summary>
		WaitPrefabLoad,
		ListInit,
		Running,
	}

	public enum ViewMode
	{
		CardList = 0,				//! カード一覧
		NormalCardDetail = 1,		//! 通常カード詳細
	}

	/* instance ------------------------------------- */

	public static RankingRewardLibrary instance { get; private set; }

	/* use params -------------------------------- */

	private LibraryStep step;

	/// <summary>
	/// Every call to SetViewMode resets this first; while it is null the back key does nothing.
	/// </summary>
	private string onBackKeyMethod; //! 戻るキー

	private LLState_Lobby_RankingReward lobbyclass;
	private RankingReward rankingReward;

	/* property ------------------------------------- */

	/// <summary>
	/// 必要なPrefabがロード済みかどうか.
	/// </summary>
	protected bool IsReadyDetailPrefab {
		get {
			// Both prefabs are required because InitList instantiates both of them.
			return prefabNormalCardDetail &&		//! 通常カード詳細
					prefabCardUp;					//! カードアップ
		}
	}
	
	/* initialize -------------------------------------*/

	/// <summary>
	/// ランキング報酬確定図鑑セット
	/// </summary>
	/// <param name="menu">Menu.</param>
	public void SetRankingReward(RankingReward menu)
	{
		// This may stay null; SetViewMode and the back-key check both test for that.
		rankingReward = menu;
	}

	/// <summary>
	/// 一覧の初期化.
	/// </summary>
	private void InitList()
	{
		//! 通常のカード詳細
		{
			GameObject obj = Instantiate(prefabNormalCardDetail) as GameObject;
			UIControllBase.SetParent(obj, transform);
			normalCardDetail = obj.AddComponent<NormalCardDetail>();
			normalCardDetail.SetView(false);
			// The back button reaches GoToCardList by its name string, so renaming that method
			// breaks the button.
			normalCardDetail.SetBackButtonMethod(gameObject, "GoToCardList");
		}

		//! カードアップ
		{
			GameObject obj = Instantiate(prefabCardUp) as GameObject;
			UIControllBase.SetParent(obj, transform);
			cardUpWindow = obj.AddComponent<CardUpWindow>();
			cardUpWindow.SetView(false);
		}

		// This link can only be made here, after both windows exist.
		normalCardDetail.SetCardUpWindow(cardUpWindow);
	}

	/// <summary>
	/// 一覧表示モードのセット.
	/// </summary>
	/// <param name="mode">表示モード.</param>
	private void SetViewMode(ViewMode mode)
	{
		// A mode the switch does not handle leaves this null, which disables the back key.
		onBackKeyMethod = null;
		
		switch (mode) {
		case ViewMode.CardList:		//! カード一覧

			if (rankingReward != null)		{ rankingReward.SetView(true); }
			if (normalCardDetail != null)	{ normalCardDetail.SetView(false); }
			
			onBackKeyMethod = "Event_Select_Back";
			break;
		
		case ViewMode.NormalCardDetail:		//! 通常カード詳細
				
			if (rankingReward != null)		{ rankingReward.SetView(false); }
			if (normalCardDetail != null)	{ normalCardDetail.SetView(true); }
			
			onBackKeyMethod = "DetailBack"; //! 図鑑に戻る
			break;
		}
	}

	/// <summary>
	/// カードリストに戻る.
	/// </summary>
	private void GoToCardList()
	{
		//! カード一覧モードへ
		SetViewMode(ViewMode.CardList);
	}

	/// <summary>
	/// 詳細画面から一覧に戻る.
	/// </summary>
	private void DetailBack()
	{
		//!-- サウンド
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Cancel" , null );
		
		//! カードアップが開いている場合は、そちらを閉じる
		if (cardUpWindow.gameObject.activeSelf) {
			// DetailBack reads cardUpWindow, so it needs InitList to have run. The first back
			// press closes the card-up window, and the next one returns to the list and shows the
			// footer.
			cardUpWindow.SetView(false);
		} else {
			//! カード一覧モードへ
			this.SetViewMode(ViewMode.CardList);
			
			//! フッターを表示
			LobbyFooterController.SetVisibilty(true);
		}
	}


	/// <summary>
	/// インスタンス取得
	/// </summary>
	/// <returns></returns>
	public static RankingRewardLibrary GetInstance()
	{
		return instance;
	}

	/* override -------------------------------------*/
	protected override void awakeControll()
	{
		instance = this;

		step = LibraryStep.WaitPrefabLoad;

		//! イベント用
		gameObject.AddComponent<APEvent_Lobby_RankingReward>();
	}
	
	protected override void startControll()
	{
		
	}
	
	protected override void updateControll()
	{
		switch (step) {
		case LibraryStep.WaitPrefabLoad: //! 待機
			
			if (IsReadyDetailPrefab) {
				step = LibraryStep.ListInit;
			}
			break;
		
		case LibraryStep.ListInit:	//! 初期化
			
			// This lookup repeats every frame while in ListInit, until startMenu becomes true.
			lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_RankingReward>();

			if (lobbyclass.startMenu)
			{
				this.InitList();
				SetViewMode(ViewMode.CardList);
				
				step = LibraryStep.Running;

				// Clearing the flag consumes the request, so the list is built only once.
				lobbyclass.startMenu = false;
			}

			break;

		case LibraryStep.Running:
			
			//! モード切替
			if (lobbyclass.startMenu)
			{
				// A later startMenu request goes back to the list without creating the windows
				// again.
				SetViewMode(ViewMode.CardList);
				lobbyclass.startMenu = false;
			}

			break;


		}
		
		
		//! 戻るキーが扱えるか
		if ((lobbyclass != null) &&
		    lobbyclass.onBackKey) { //!< 戻るキーが押された
			
			// The flag is cleared even when no method runs, so a press made while the menu is not
			// ready is dropped, not queued.
			lobbyclass.onBackKey = false;
			
			if ((onBackKeyMethod != null) &&				//! 戻るメソッドあり
			    (rankingReward != null) &&					//! メニューが開いている
			    rankingReward.GetRankingRewardStep() )		//! 図鑑が開けるタイミング
			{

				// Calls the method with the stored name on every component of this GameObject, for
				// example "DetailBack" while the detail view is showing.
				SendMessage(onBackKeyMethod);

			}
		}

	}
	
	protected override void destroyControll()
	{
		
	}

	/// <summary>
	/// 詳細表示の変更.
	/// </summary>
	/// <param name="mode">詳細モード.</param>
	protected override void SetDetailView(MonsterMenuRoot.DetailMode mode)
	{
		// Only Normal is handled; any other detail mode leaves the view unchanged.
		switch (mode) {
		case MonsterMenuRoot.DetailMode.Normal:	//! 通常カード詳細
			
			//! モード切替
			SetViewMode(ViewMode.NormalCardDetail);
			
			break;
		}

	}

}
