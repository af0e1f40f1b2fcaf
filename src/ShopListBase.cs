/*
 * Generic shop scroll list. getListStart clears shopList and replaces the product-list request
 * component, and that component's callback fills shopList, which makes IsReady true.
 * createListItem then builds one T for each product that is inside its date window and has a known
 * layout prefab. A purchase goes through ExecBuyItem, which queues a wait for the buy request to
 * load. buyItemDelegate then shows a result dialog and adjusts the cached point balances locally.
 * Attach_ShopId can change the shop id before the list is requested.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.norrobex.framework.logic.shop;

public abstract class ShopListBase<T> : ScrollViewBase, IShopListView where T : ShopItem
{
	// ショップの所持ポイント表示用
	protected UILabel label_point1;
	/// <summary>
	/// Point label found in initLayout; setRarePoint writes its text.
	/// </summary>
	protected UILabel label_point2;
	
	/// <summary>ショップID</summary>
	protected string shopId = "0";
	
	/// <summary>ショップ商品リスト</summary>
	protected List<ShopProductData>  shopList;

	/// <summary>プレイヤー所持ポイント</summary>
	private int paidPoint;
	/// <summary>
	/// Cached balances that purchases subtract from. Only paidPoint is loaded from the profile, so
	/// rarePoint starts at 0.
	/// </summary>
	private int rarePoint;
	
	/// <summary>Json API</summary>
	private LoadJsons_GetShopProductList loadJsons;
	
	/// <summary> 共有レイアウト用プレハブ名 </summary>
	protected static string[] layoutPrefabList = { null, "item_a_00", "item_b_00" };
	
	/// <summary> 準備完了チェック </summary>
	protected override bool IsReady { get{ return listOrigin != null && shopList != null; } }
	
	/// <summary> 用途無し </summary>
	protected override void settingList(){}
	/// <summary> 用途無し </summary>
	protected override void resettingList(){}

	/// <summary> 商品ごとの詳細画面レイアウトの生成 </summary>
	public void CreateDetail(ShopProductData itemData)
	{
		GameObject prefab;
		// An unknown layout does nothing. Otherwise the detail view is created as a sibling of the
		// list and the list is hidden.
		if (getPrefabWithLayoutType(itemData.layoutType, out prefab))
		{
			GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
			UIControllBase.SetParent(obj, this.transform.parent);
			NGUITools.SetActive(this.gameObject, false);
		}
	}


	/// <summary> 購入処理 </summary>
	public void ExecBuyItem(ShopProductData itemData)
	{
		// 既存のリクエストコンポーネントを破棄して生成
		LoadJsons_BuyShopItem api = base.gameObject.GetComponent<LoadJsons_BuyShopItem>();
		// Replaces any earlier buy request so only one request component is added per call.
		if (api != null) {
			GameObject.Destroy(api);
		}
		api = base.gameObject.AddComponent<LoadJsons_BuyShopItem>();
		api.shop_product_id = itemData.id;
		
		// The queue polls isLoaded and then calls buyItemDelegate; the lambda captures this api
		// and this product.
		QueboxCollection.createQueboxAndAddQue("ExecBuyItem", () => api.isLoaded(), () => {
			buyItemDelegate(api, itemData);
		});
	}
	
	/// <summary> リストの初期設定 </summary>
	protected override void initLayout(Transform root)
	{
		// Possession（所持ポイント）の要素を取り出す
		label_point1  = findChildComponent<UILabel>(root, "Possession/Label_point1");
		// Both labels must be found here before setPaidPoint or setRarePoint run, since those
		// methods write their text directly.
		label_point2  = findChildComponent<UILabel>(root, "Possession/Label_point2");
		setPossessionPoint();
	}
	
	/// <summary> 所持ポイントをセットする </summary>
	protected void setPossessionPoint()
	{
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		if (profile != null) {
			setPaidPoint(profile.totalPaidPoint);
		}
	}
	
	protected void setPaidPoint(int point) {
		label_point1.text = Messages.get( LocationEntityBase<BackGroundFrame>.getInstance().transform, "Shop.PaidPointPossession", point);
		paidPoint = point;
	}
	
	protected void setRarePoint(int point) {
		label_point2.text = Messages.get( LocationEntityBase<BackGroundFrame>.getInstance().transform, "Shop.RarePointPossession", point);
		rarePoint = point;
	}

	/// <summary> 共有レイアウトリストのアイテム生成 </summary>
	protected override void createListItem()
	{
		if (shopList == null) {
			return;
		}
		
		// Starts at the current item count so existing items are not rebuilt. For example, with 3
		// items and 5 products, only indices 3 and 4 are processed.
		for (int i = items.Count; i < shopList.Count; ++i )
		{
			ShopProductData  itemData = shopList[i];
			
			if (!this.checkDateTime(itemData.startDate, itemData.endDate)) {
				continue;
			}
			
			GameObject prefab;
			if(!this.getPrefabWithLayoutType(itemData.layoutType, out prefab)) continue;
			
			// The four-digit padding turns index 7 into "item_0007", keeping names in index order
			// up to 9999.
			T item = this.createChildObject<T>(prefab, string.Format("item_{0:0000}", i));
			item.ListView = this;
			item.CreateImage();
			item.SetShopProductData(itemData, atlasDic);
		}
		
		refreshUIPanelStatic();
	}
	
	/// <summary> Json API 通信結果判定コールバック </summary>
	protected virtual void buyItemDelegate(LoadJsons_BuyShopItem api, ShopProductData itemData)
	{
		string message = null;
		BuyShopItemResult result = api.getResult();
		// A null result shows the generic error dialog and returns before any balance change.
		if (result == null) {
			message = Messages.get( LocationEntityBase<BackGroundFrame>.getInstance().transform, "ILoadJsonUserNlib.getMessage" );
			
			string[] param = message.Split(',');
			showDialog(
				new string[]{param[0], param[1]},
				new DialogController.Customize(){ text = param[2], action = () => {
					DialogController.setActive(false, false);
				} },
				null, null );
			return;
		}
		
		// Status 0 builds the completion message with the product name. Each listed code picks its
		// own message key, and any other value falls back to the generic error text.
		switch( api.data_status )
		{
		case 0:
			message = Messages.get( LocationEntityBase<Lobby_Shop>.getInstance().transform
									, "Lobby_Shop.BuyShopItem_Complete"
									, result.name );
			break;
		
		case 271001:
			message = Messages.get( LocationEntityBase<Lobby_Shop>.getInstance().transform
									,"LoadJsons_BuyShopItem.max_item");
			break;
			
		case 271002:
			message = Messages.get( LocationEntityBase<Lobby_Shop>.getInstance().transform
									,"LoadJsons_BuyShopItem.max_inventory");
			break;
			
		case 271011:
			message = Messages.get( LocationEntityBase<Lobby_Shop>.getInstance().transform
									,"LoadJsons_BuyShopItem.cost_short");
			break;
			
		case 271012:
			message = Messages.get( LocationEntityBase<Lobby_Shop>.getInstance().transform
									,"LoadJsons_BuyShopItem.limit_buy_item");
			break;
			
		default:
			message = Messages.get( LocationEntityBase<BackGroundFrame>.getInstance().transform, "ILoadJsonUserNlib.getMessage" );
			break;
		}
		
		// ショップ画面の所持ポイントを更新する
		switch( itemData.costType )
		{
		case (int)CostType.paid:
			setPaidPoint(paidPoint - itemData.price);
			break;
			
		case (int)CostType.rare:
			setRarePoint(rarePoint - itemData.price);
			break;
		}
		
		if (message != null) {
			// The first two parts go to the dialog and the third is its close button text.
			string[] param = message.Split(',');
			showDialog(
				new string[]{param[0], param[1]},
				new DialogController.Customize(){ text = param[2], action = () => {
					DialogController.setActive(false, false);
				} },
				null, null );
		}
		
		return;
	}
	
	protected override void getListStart()
	{
		// Clearing the list makes IsReady false until the new request's callback sets it again.
		shopList = null;
		if (loadJsons != null) {
			GameObject.Destroy(loadJsons);
			loadJsons = null;
		}
		
		loadJsons = base.gameObject.AddComponent<LoadJsons_GetShopProductList>();
		loadJsons.shopId = shopId;
		loadJsons.onFinish = getShopProductListDelegate;
		
		return;
	}
	
	private void getShopProductListDelegate(List<ShopProductData> value)
	{
		shopList = value;
	}
	
	/// <summary> 共有レイアウトIDからプレハブを返す </summary>
	private bool getPrefabWithLayoutType(int layoutType, out GameObject prefab)
	{
		// Out-of-range indices fail. With three entries, layoutType 3 or -1 returns false.
		if (layoutType < 0 || ShopListBase<T>.layoutPrefabList.Length <= layoutType) {
			prefab = null;
			return false;
		}
		
		string name = layoutPrefabList[layoutType];
		if (string.IsNullOrEmpty(name)) {
			prefab = null;
			return false;
		}
		
		// The prefab must also be present in objectDic under that name.
		return objectDic.TryGetValue(name, out prefab);
	}

	private void Attach_ShopId( VALVORIASendMessageTelegram arg) {
		// A telegram that is null or has no GameObject leaves shopId unchanged.
		if ((arg == null) || (null == arg.gameObject)) return;

		shopId = arg.Parameter;
	}
	
	/// <summary>
	/// Values match ShopProductData.costType as compared in buyItemDelegate.
	/// </summary>
	public enum CostType {
		dummy = 0,
		paid = 1,
		rare = 2,
	}
}
