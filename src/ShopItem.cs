/*
 * Represents one row of the shop scroll list. SetShopProductData fills the labels and icon and
 * keeps the product. The buy button opens a confirmation dialog, and its yes choice closes the
 * dialog and then asks the owning list view to buy. ListView must be set before a purchase can
 * succeed.
 */
using System;
using System.Collections.Generic;
using com.norrobex.framework.logic.shop;

public class ShopItem : ScrollViewItemBase
{
	protected ShopProductData  itemData;
	protected IShopListView    listView;
	
	/// <summary> ボタンの表示するオブジェクト名 </summary>
	protected virtual string ButtonObjectName { get{ return "btn_Buy"; } }
	/// <summary> ボタンSEに登録されたイベント名 </summary>
	protected virtual string ButtonEventName  { get{ return "OnButtonClick"; } }
	
	/// <summary> 購入確認ダイアログのボタンイベント </summary>
	protected virtual void OnButtonClick()
	{
		if (this.itemData == null) return;
		// A product outside its start/end window ignores the click.
		if (!this.checkDateTime(this.itemData.startDate, this.itemData.endDate)) return;
		
		string message = Messages.get(
			LocationEntityBase<Lobby_Shop>.getInstance().transform
			, "APEvent_Lobby_Shop.Event_Select_BuyItem"
			, itemData.price, itemData.name);
		if (string.IsNullOrEmpty(message)) return;

		// The message is split on commas. Parts 2 and 3 are the yes/no button texts, and the whole
		// array goes to the dialog. Fewer than four parts throws IndexOutOfRangeException.
		string[] param = message.Split(',');

		Dictionary<DialogController.selector, DialogController.Customize> customizeDictionary
			= new Dictionary<DialogController.selector, DialogController.Customize>() {
				{ DialogController.selector.yes, new DialogController.Customize() {
						text = param[2],
						action = () => {
							// The purchase starts only in the callback after the dialog has
							// closed.
							DialogController.setActive(false, () => {
								this.execBuyItem();
							});
						}
					}
				},
				{ DialogController.selector.no, new DialogController.Customize() {
						text = param[3],
						action = () => {
							DialogController.setActive(false, false);
						}
					}
				}
			};
		
		DialogController.setActive(param, customizeDictionary);
		return;
	}
	
	public IShopListView ListView {
		get{
			return listView;
		}
		
		set{
			listView = value;
		}
	}
	
	/// <summary> ショップアイテムのデータ収録 </summary>
	public void SetShopProductData(ShopProductData data, Dictionary<string,UIAtlas> atlasDic)
	{
		itemData = data;
		setLabel("Label_item_name",data.name);
		setLabel("Label_comment",data.comment);
		setLabel("Label_price",data.price);
		setTimeLimitLabel("Label_timelimit", data.endDate);
		
		// アイコンスプライトの追加
		UIAtlas atlas;
		// An icon is set only when both names are present and the atlas is in the dictionary;
		// otherwise the icon is left untouched.
		if (!string.IsNullOrEmpty(data.atlasName) &&
		    !string.IsNullOrEmpty (data.spriteName) &&
		    atlasDic.TryGetValue(data.atlasName, out atlas))
		{
			setIcon( atlas, data.spriteName);
		}
	}

	/// <summary> 購入処理 </summary>
	protected void execBuyItem()
	{
		// Throws NullReferenceException if ListView was never assigned; ShopListBase assigns it
		// when it creates each item.
		listView.ExecBuyItem(this.itemData);
	}
	
	protected override void awakeControll()
	{
		// Uses the virtual names, so a subclass can bind a different button or handler.
		setEventTrigger(ButtonObjectName, ButtonEventName);
	}
}
