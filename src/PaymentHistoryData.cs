using System;

/// <summary>
/// One past premium stone purchase (GetPaymentHistoryList): when, what, its price and its icon.
/// </summary>
[Serializable]
public class PaymentHistoryData : ISetting
{
	public MyDateTime createDate { get; set; }
	public string name { get; set; }
	public int price { get; set; }
	public string imageName { get; set; }
}
