using System;

/// <summary>
/// The premium stone products on sale (GetPaymentProductList), with extra data for some of them,
/// and the player's paid total in the current month (periodPaymentPrice), which the monthly
/// limits of PaymentControll are checked against.
/// </summary>
[Serializable]
public class MstPaymentProduct : ISetting
{
	/// <summary>One product: its store product id, list id, texts, price in yen, sale window, icon.</summary>
	public class Data
	{
		public string product_id { get; set; }
		public int id { get; set; }
		public string name { get; set; }
		public string comment { get; set; }
		public int price { get; set; }
		public MyDateTime start_date { get; set; }
		public MyDateTime end_date { get; set; }
		public string image_name { get; set; }
	}

	/// <summary>Extra data of a product, by store product id; type 1 is the only kind.</summary>
	public class ExData
	{
		public string productId { get; set; }
		public int type { get; set; }
	}

	public Data[] productList { get; set; }
	public ExData[] exDataList { get; set; }
	public int periodPaymentPrice { get; set; }
}
