using UnityEngine;

/// <summary>
/// The product list of the purchase screens. A product's buy button sends OnStartPayment up to
/// here, and the payment controller of Purchase takes it.
/// </summary>
public class PurchaseSelectProduct : LocationDefault<PurchaseSelectProduct>
{
	void OnStartPayment(MstPaymentProduct.Data product)
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		LocationEntityBase<Purchase>.getInstance().GetComponent<PaymentControll>().StartPayment(product);
	}
}
