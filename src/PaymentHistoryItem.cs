/*
 * Fills one purchase-history row from a PaymentHistoryData record. It sets a formatted date, the
 * name, a yen price, a count of zero, and an icon taken from the given atlas.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PaymentHistoryItem : ScrollViewItemBase
{
	/// <summary>
	/// 商品情報セット.
	/// </summary>
	/// <param name="data">商品情報.</param>
	public void SetProductData(PaymentHistoryData data, UIAtlas atlas)
	{
		if (data.createDate != null)
		{
			// The time from GetJstTime is written as year, month and day, then a new line with
			// hour and minute padded to two digits, so 9:05 becomes 09:05.
			System.DateTime jstDate = data.createDate.GetJstTime ();
			string dataTime = jstDate.Year + "年" + jstDate.Month + "月" + jstDate.Day + "日\n" + jstDate.Hour.ToString("00") + ":" + jstDate.Minute.ToString("00");
			this.setLabel("Label_day", dataTime);
		} else {
			this.setLabel("Label_day", "0000-00-00 00:00:00");
		}
		this.setLabel("Label_item_name", data.name);
		this.setLabel("Label_price", "￥" + data.price);
		this.setLabel("Label_jem", "0");
		this.setIcon(atlas, data.imageName);
	}
}
