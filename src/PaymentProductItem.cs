/*
 * Shows one shop product row. SetProductData keeps the product records and fills in the name,
 * comment, price, time-limit label and icon. The buy button sends the product upward as
 * OnStartPayment, but only while the current time lies inside the product's start and end dates.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class PaymentProductItem : ScrollViewItemBase
{
	/// <summary>
	/// End dates at or beyond this value are treated as having no limit.
	/// </summary>
	private static DateTime defaultEndDate = new DateTime (2030, 12, 31, 23, 59, 59);

	/// <summary>商品情報.</summary>
	private MstPaymentProduct.Data productData;

	/// <summary>商品情報.</summary>
	private MstPaymentProduct.ExData productExData;

	/// <summary>
	/// 商品情報セット.
	/// </summary>
	/// <param name="data">商品情報.</param>
	public void SetProductData(MstPaymentProduct.Data data, MstPaymentProduct.ExData exData, UIAtlas atlas)
	{
		this.productData = data;
		this.productExData = exData;
		this.setLabel("Label_item_name", data.name);
        this.setLabel("Label_comment", data.comment);
		this.setLabel("Label_price", "￥" + data.price);

		if (data.end_date != null) {
			if (PaymentProductItem.defaultEndDate <= data.end_date.datetime) {
				// The same object is kept in productData, so clearing end_date here also makes
				// OnBuyButton's date check treat the product as open-ended.
				data.end_date = null;
			}
		}
		this.setTimeLimitLabel ("Label_timelimit", data.end_date);

		if (productExData != null) {
			switch (productExData.type) {
			case 1:
				break;
				
			default:
				// Type 1 needs no extra handling; any other type is only logged.
				Debug.LogError("unsupported extra data type [ {0} ]", productExData.type);
				break;
			}
		}
		this.setIcon(atlas, data.image_name);
	}

	/// <summary>
	/// 購入ボタン押した時.
	/// </summary>
	public void OnBuyButton()
	{
		if (this.productData == null) {
			return;
		}

		if (!this.checkDateTime (this.productData.start_date, this.productData.end_date)) {
			return;
		}

		this.SendMessageUpwards("OnStartPayment", this.productData);
	}
	
	protected override void awakeControll()
	{
		this.setEventTrigger("btn_Buy", "OnBuyButton");
	}
}
