/*
 * Shows the shop product list in a scroll view. getListStart replaces its own loader component,
 * and the loader's callback builds two dictionaries keyed by product id, one from the product list
 * and one from the extra-data list. IsReady then lets the base class call createListItem. That
 * method makes one row for each product whose date window contains the current time and passes
 * along any matching extra data. initLayout also hides the battle UI when that instance exists.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// スクロールビュー.
/// </summary>
public class PaymentProductList : ScrollViewBase
{
	private const string ITEM_PREFAB_NAME = "item_a_00";
	private const string IMAGE_ATLAS_NAME = "CharaIcon00";

	/// <summary>商品情報.</summary>
	private Dictionary<string, MstPaymentProduct.Data> productDic;

	/// <summary>商品情報.</summary>
	private Dictionary<string, MstPaymentProduct.ExData> productExDic;
	
	/// <summary>表示ページ.</summary>
	private int nowPage;

	private int paidPoint;

	private int rarePoint;

	/// <summary>ページ情報要求オブジェクト.</summary>
	private LoadJsons_GetPaymentProductList loadJsons;
	
	/// <summary>リストのギャップ.</summary>
	private UIGrid listGrid;

	protected UILabel label_point1;
	protected UILabel label_point2;

	protected override bool IsReady
	{
		// productDic stays null from getListStart until getPaymentProductListDelegate runs; an
		// empty dictionary still counts as ready.
		get { return this.listOrigin != null && this.productDic != null; }
	}
	
	protected override void settingList(){}
	
	/// <summary>
	/// スクロールビューのアイテムレイアウト情報初期化.
	/// </summary>
	/// <param name="root">報酬告知ウィンドウ領域ゲームオブジェクト.</param>
	protected override void initLayout(Transform root)
	{
		this.setPossessionPoint ();

		AddBattleUIControl addBattle = AddBattleUIControl.getInstance();
		if (addBattle != null) addBattle.SetDraw (false);
	}
	
	protected void setPossessionPoint()
	{
	}

	protected void setPaidPoint(int point)
	{
		// The point is stored even when the label is missing; only the text update is skipped. The
		// text comes from a message lookup that takes the point as its argument.
		this.paidPoint = point;
		if (this.label_point1 == null) {
			return;
		}
		this.label_point1.text = Messages.get(
			LocationEntityBase<BackGroundFrame>.getInstance().transform,
			"Shop.PaidPointPossession",
			this.paidPoint
		);
	}

	protected void setRarePoint(int point)
	{
		this.rarePoint = point;
		if (this.label_point2 == null) {
			return;
		}
		this.label_point2.text = Messages.get(
			LocationEntityBase<BackGroundFrame>.getInstance().transform,
			"Shop.RarePointPossession",
			this.rarePoint
		);
	}
	
	/// <summary>
	/// スクロールビューのアイテムレイアウト情報初期化.
	/// </summary>
	/// <param name="listView">スクロールビュー.</param>
	protected override Transform initListView(Transform listView)
	{
		this.listGrid = listView.GetComponentInChildren<UIGrid>();
		return null != this.listGrid ? this.listGrid.transform : null;
	}
	
	/// <summary>
	/// スクロールビューのアイテム情報初期化.
	/// </summary>
	protected override void createListItem()
	{
		if (null == this.productDic) {
			return;
		}
		
		PaymentProductItem item;
		MstPaymentProduct.Data item_data;
		MstPaymentProduct.ExData item_exData;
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
		// Products outside their date window are skipped without notice, so the list can end up
		// empty.
		foreach (var product in this.productDic) {
			item_data = product.Value;

			// 表示日時が範囲外ならなにもしない
			if (!this.checkDateTime(item_data.start_date, item_data.end_date)) {
				continue;
			}

			// A product with no extra data gets null, which SetProductData accepts; productExDic
			// is always created together with productDic.
			this.productExDic.TryGetValue (item_data.product_id, out item_exData);

			// Rows are named from the product's id field with four-digit padding, so id 7 gives
			// item_0007.
			item = this.createChildObject<PaymentProductItem> (origin, string.Format ("item_{0:0000}", item_data.id));
			item.CreateImage ();
			item.SetProductData (item_data, item_exData, atlas);
		}
		this.refreshUIPanelStatic ();
	}
	
	protected override void getListStart()
	{
		this.productDic = null;
		this.productExDic = null;

		if (null != this.loadJsons) {
			Destroy(this.loadJsons);
			this.loadJsons = null;
		}
		this.loadJsons = this.gameObject.AddComponent<LoadJsons_GetPaymentProductList>();
		this.loadJsons.onFinish = this.getPaymentProductListDelegate;
	}

	protected override void uiReposition()
	{
		this.listGrid.sorted = true;
		this.gridRepositionFinish = false;
		this.listGrid.onReposition = this.OnRepositionGrid;
		this.listGrid.repositionNow = true;
	}

	/// <summary>
	/// 取得時メソッド.
	/// </summary>
	/// <param name="mstData">取得情報.</param>
	private void getPaymentProductListDelegate(MstPaymentProduct mstData)
	{
		// Both dictionaries are created even when mstData or its lists are null, so IsReady still
		// turns true and an empty list is shown.
		productDic = new Dictionary<string, MstPaymentProduct.Data> ();
		productExDic = new Dictionary<string, MstPaymentProduct.ExData> ();
		if (mstData != null) {
			if(mstData.productList != null) {
				foreach(MstPaymentProduct.Data data in mstData.productList) {
					// Assigning through the indexer means a repeated product_id keeps the last
					// record instead of throwing.
					this.productDic[data.product_id] = data;
				}
			}
			if(mstData.exDataList != null) {
				foreach(MstPaymentProduct.ExData data in mstData.exDataList) {
					this.productExDic[data.productId] = data;
				}
			}
		}
	}
}
