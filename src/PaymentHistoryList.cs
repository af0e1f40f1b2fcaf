/*
 * Shows purchase history as a paged scroll list. getListStart replaces the loader component on the
 * PurchaseHistory instance's object, and the loader's onFinish delegate stores the result in
 * historyList. Once IsReady turns true, the base step machine calls createListItem. That method
 * builds at most MAX_PER_PAGE rows for nowPage and, when there are more records than fit on one
 * page, adds a pager whose callback sets nowPage and rebuilds the list. updateControll also finds
 * the two tab buttons once, wires their clicks, and rewrites the point counters on every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaymentHistoryList : ScrollViewBase
{
	private const int MAX_PER_PAGE = 20;
	private const string ITEM_PREFAB_NAME = "item_00";
	private const string PAGER_PREFAB_NAME = "item_99";
	private const string IMAGE_ATLAS_NAME = "CharaIcon00";

	/// <summary>課金データ.</summary>
	private List<PaymentHistoryData> historyList;
	/// <summary>表示ページ.</summary>
	private int nowPage;

	/// <summary>リストのギャップ.</summary>
	private UIGrid listGrid;

	//パール画面切り替えボタン
	private GameObject tab_buy;
	private GameObject tab_use;

	protected override bool IsReady
	{
		// Both the row template root and the fetched list are required; historyList stays null
		// from getListStart until the loader's callback runs.
		get { return this.listOrigin != null && this.historyList != null; }
	}
	
	/// <summary>
	/// スクロールビューのアイテムレイアウト情報初期化.
	/// </summary>
	/// <param name="root">報酬告知ウィンドウ領域ゲームオブジェクト.</param>
	protected override void initLayout(Transform root)
	{
	}
	
	/// <summary>
	/// スクロールビューのアイテムレイアウト情報初期化.
	/// </summary>
	/// <param name="listView">スクロールビュー.</param>
	protected override Transform initListView(Transform listView)
	{
		this.listGrid = listView.GetComponentInChildren<UIGrid>();
		// The grid's transform becomes listOrigin in the base class; if it is null,
		// createChildObject makes nothing.
		return null != this.listGrid ? this.listGrid.transform : null;
	}
	
	/// <summary>
	/// スクロールビューのアイテム情報初期化.
	/// </summary>
	protected override void createListItem()
	{
		if (null == this.historyList) {
			return;
		}
		
		PaymentHistoryItem item;
		PaymentHistoryData item_data;
		GameObject origin;
		UIAtlas atlas;

		// アイテムの雛形
		if (!this.objectDic.TryGetValue (ITEM_PREFAB_NAME, out origin)) {
			return;
		}
		
		// アイテムの画像
		this.atlasDic.TryGetValue (IMAGE_ATLAS_NAME, out atlas);
		
		// 表示ページの要素を作る
		this.scrollView.ResetPosition ();
		// First record of the page: page 2 with 20 per page starts at record 40. The loop stops at
		// the end of the list or after 20 rows, so the last page can be short.
		int alDataIndex = this.nowPage * PaymentHistoryList.MAX_PER_PAGE;
		int alIndex = 0;
		while (alDataIndex < this.historyList.Count && alIndex < PaymentHistoryList.MAX_PER_PAGE)
		{
            item_data = this.historyList[alDataIndex];
			++alDataIndex;
			++alIndex;
			
			// alDataIndex has already been incremented, so names are one-based across the whole
			// list: record 40 becomes item_0041. The zero padding keeps name order equal to record
			// order when uiReposition turns on grid sorting.
			item = this.createChildObject<PaymentHistoryItem>(origin, string.Format("item_{0:0000}", alDataIndex));
			item.CreateImage();
			item.SetProductData(item_data, atlas);
		}

		// データが1ページ内に収まらなかったらページャーを出す
		if (this.historyList.Count > PaymentHistoryList.MAX_PER_PAGE && this.objectDic.TryGetValue (PAGER_PREFAB_NAME, out origin))
		{
			ScrollViewItemPager pager = this.createChildObject<ScrollViewItemPager> (origin, "pager");
			// The page count rounds up: 41 records give (41 + 19) / 20 = 3 pages.
			pager.SetPagerInfo(this, this.nowPage, (this.historyList.Count + PaymentHistoryList.MAX_PER_PAGE - 1) / PaymentHistoryList.MAX_PER_PAGE);
			pager.SetDelegate(this.changePageDelegate);
		}
		// Starts the base coroutine, which unfreezes the panel, repositions the grid, and then
		// restores the static flag.
		this.refreshUIPanelStatic();
	}

	protected override void settingList()
	{
	}
	
	protected override void getListStart()
	{
		// Clearing the list sends IsReady back to false until the new result arrives.
		this.historyList = null;

		LoadJsons_GetPaymentHistoryList purchase
			= LocationEntityBase<PurchaseHistory>.getInstance().gameObject.GetComponent<LoadJsons_GetPaymentHistoryList> ();
				
		// Any earlier loader on that object is destroyed, so only the new one reports to
		// getPaymentHistoryListDelegate.
		if(purchase != null) {
			Destroy(purchase);
			purchase = null;
		}
		purchase = LocationEntityBase<PurchaseHistory>.getInstance().gameObject.AddComponent<LoadJsons_GetPaymentHistoryList> ();
		purchase.onFinish = getPaymentHistoryListDelegate;
	}

	protected override void uiReposition()
	{
		// The flag is cleared before repositionNow starts the layout; onReposition sets it again,
		// and RepositionCoroutine waits for that.
		this.listGrid.sorted = true;
		this.gridRepositionFinish = false;
		this.listGrid.onReposition = this.OnRepositionGrid;
		this.listGrid.repositionNow = true;
	}
	
	protected override void awakeControll()
	{
		this.tab_buy = null;
		this.tab_use = null;

		base.awakeControll ();
	}
	
	protected override void updateControll()
	{
		if (this.scrollView != null)
		{
			// Each tab is looked up on every frame until it is found, then wired only once.
			if (this.tab_buy == null) {
				Transform t = this.transform.FindChild ("UI_layout_shop_history/tab_buy");
				if (t) {
					this.tab_buy = t.gameObject;
					this.AddEventTrigger(this.tab_buy, this, "SetBuyPage", "onClick");
				}
			}

			if (this.tab_use == null) {
				Transform t = this.transform.FindChild ("UI_layout_shop_history/tab_use");
				if (t) {
					this.tab_use = t.gameObject;
					this.AddEventTrigger(this.tab_use, this, "SetUsePage", "onClick");
				}
			}

			// The counters refresh every frame from the owner profile. The total is paid plus free
			// points, so 30 paid and 5 free shows 35.
			Transform tj = this.transform.FindChild ("UI_layout_shop_history/jem_window");
			if (tj) {
				UserProfile userProf = ParameterUserProfile.OwnerProfile;
				Transform t = tj.Find ("Label_Current_figure");
				if (t) {
					t.GetComponent<UILabel> ().text = string.Format("[ff8700]{0}[-]個", userProf.paidPoint + userProf.freePoint);
				}

				t = tj.Find ("Label_number_paid");
				if (t) {
					t.GetComponent<UILabel> ().text = string.Format("[ff8700]{0}[-]個", userProf.paidPoint);
				}

				t = tj.Find ("Label_number_free");
				if (t) {
					t.GetComponent<UILabel> ().text = string.Format("[ff8700]{0}[-]個", userProf.freePoint);
				}
			}
		}
		// The base call must run, or the request, wait and init steps never advance.
		base.updateControll();
	}
	 
	/// <summary>
	/// ページ取得時メソッド.
	/// </summary>
	/// <param name="value">ページ.</param>
	private void getPaymentHistoryListDelegate(List<PaymentHistoryData> value)
	{
		this.historyList = value;
	}

	/// <summary>
	/// ページ変更メソッド.
	/// </summary>
	/// <param name="page">ページ.</param>
	private void changePageDelegate(int page)
	{
		// The pager passes the new zero-based page. ClearItemAll also destroys the pager, because
		// it was made through createChildObject, and createListItem then makes a new pager for
		// this page.
		this.nowPage = page;
		this.ClearItemAll();
		this.createListItem();
	}
	
	/// <summary>
	/// 購入履歴タブを押した時.
	/// </summary>
	private void SetBuyPage()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		Debug.Log ("SetBuyPage");
		// Rebuilds the current page without changing nowPage.
		this.ClearItemAll();
		this.createListItem();
	}
	
	/// <summary>
	/// 使用履歴タブを押した時.
	/// </summary>
	private void SetUsePage()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		Debug.Log ("SetUsePage");
		this.ClearItemAll();
	}
}
