using System;
using System.Collections.Generic;

/// <summary>
/// The premium stone products on sale (GetPaymentProductList). The month's paid total that comes
/// with them is handed to the payment controller of the purchase screens.
/// </summary>
public class LoadJsons_GetPaymentProductList : ILoadJsonUserNlib<JsonData_MstPaymentProduct, MstPaymentProduct>
{
	public Action<MstPaymentProduct> onFinish;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetPaymentProductList.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}

	public override void OnLoad()
	{
		base.OnLoad();
		MstPaymentProduct product = Get<MstPaymentProduct>("0");
		PaymentControll payment = Purchase.getInstance() != null ? Purchase.getInstance().GetComponent<PaymentControll>() : null;
		if (payment != null && product != null)
		{
			payment.periodPaymentPrice = product.periodPaymentPrice;
		}
		if (onFinish != null) onFinish(product);
	}
}
