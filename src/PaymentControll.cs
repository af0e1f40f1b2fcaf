using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs premium stone purchases for the purchase screens: it holds the age the player chose,
/// keeps the monthly limits for the young (under 16: paid_limit_tier1, 16 to 19: paid_limit_tier2,
/// of PurchaseSetting, against the month's paid total), asks the store for the product, and sends
/// each receipt the store hands back to the server for checking, finishing the store transaction
/// once the server has answered. It polls the store every frame while the purchase screens are
/// open.
/// </summary>
public class PaymentControll : MonoBehaviour, IPaymentNotification
{
	public enum SelectAge
	{
		under16,
		over16,
		over20,
	}

	private const string LOADING_KEY = "PaymentControll.processing";

	public SelectAge age = SelectAge.under16;

	/// <summary>What the player has paid this month, in yen.</summary>
	public int periodPaymentPrice;

	private LoadJsons_PaymentBase receiptCheck;
	private string checkedTransactionIds;
	private bool loading;

	/// <summary>
	/// The most that may be paid in a month at this age, or int.MaxValue for 20 and over.
	/// </summary>
	public int getMonthlyLimit()
	{
		PurchaseSetting setting = ILoadJsonUserDefault<PurchaseSetting>.GetInstance().Get("0");
		switch (age)
		{
		case SelectAge.under16:
			return setting.paid_limit_tier1;
		case SelectAge.over16:
			return setting.paid_limit_tier2;
		default:
			return int.MaxValue;
		}
	}

	/// <summary>
	/// Starts buying product in the store, unless it would take the month's total past the limit
	/// of the player's age or the store refuses; each refusal is told in a dialog.
	/// </summary>
	public bool StartPayment(MstPaymentProduct.Data product)
	{
		if (product.price > getMonthlyLimit() - periodPaymentPrice)
		{
			showMessage("PaymentControll.LimitOver");
			return false;
		}
		if (!InAppPurchaseManager.GetInstance().startPayment(product.product_id))
		{
			showMessage("PaymentControll.StoreRefused");
			return false;
		}
		return true;
	}

	private void showMessage(string key)
	{
		// Title, body and button label, split on commas.
		string[] texts = Messages.get(Purchase.getInstance().transform, key).Split(',');
		DialogController.setActive(new string[] { texts[0], texts[1] }, new Dictionary<DialogController.selector, DialogController.Customize> {
			{ DialogController.selector.submit, new DialogController.Customize { text = texts[2], action = () => DialogController.setActive(false, false) } }
		});
	}

	private void setLoading(bool value)
	{
		if (loading != value)
		{
			loading = value;
			LoadBase.isLoading(value, LOADING_KEY);
		}
	}

	public void processing(InAppPurchaseManager manager, bool paymenting)
	{
		setLoading(true);
	}

	/// <summary>
	/// The store holds paid transactions: their receipts go to the server, one check at a time and
	/// once per set of transactions.
	/// </summary>
	public void paymentInfo(InAppPurchaseManager manager, PaymentReceiptData[] payments, string transactionIds)
	{
		setLoading(false);
		if (receiptCheck != null || payments == null || transactionIds == checkedTransactionIds)
		{
			return;
		}
		checkedTransactionIds = transactionIds;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			receiptCheck = gameObject.AddComponent<LoadJsons_PaymentApple>();
		}
		else
		{
			receiptCheck = gameObject.AddComponent<LoadJsons_PaymentGoogle>();
		}
		receiptCheck.receipt_data = payments;
		receiptCheck.transaction_ids = transactionIds;
		receiptCheck.age_type = (int)age;
		LoadJsons_PaymentBase check = receiptCheck;
		QueboxCollection.createQueboxAndAddQue("PaymentControll." + check.GetHashCode(), () => check == null || check.isLoaded(), () => OnReceiptChecked(check, payments));
	}

	/// <summary>
	/// The server has answered a receipt check: the store transactions are finished and the
	/// month's total follows the server's. A check given up (its loader gone) leaves them, and the
	/// same transactions are not sent again while these screens stay open.
	/// </summary>
	private void OnReceiptChecked(LoadJsons_PaymentBase check, PaymentReceiptData[] payments)
	{
		receiptCheck = null;
		if (check == null || check.error != null)
		{
			return;
		}
		foreach (PaymentReceiptData payment in payments)
		{
			InAppPurchaseManager.GetInstance().finishPayment(payment._transactionId);
		}
		PaymentResult result = check.getPaymentResult();
		if (result != null && check.DataStatus == 0)
		{
			periodPaymentPrice = result.periodPaymentPrice;
			showMessage("PaymentControll.Complete");
		}
		checkedTransactionIds = null;
		Destroy(check);
	}

	public bool lastErrorInfo(InAppPurchaseManager manager, string[] lastErrorMessages, string[] lastErrorInvalidProductIds)
	{
		setLoading(false);
		showMessage("PaymentControll.lastErrorInfo");
		return true;
	}

	/// <summary>The store closed without payment.</summary>
	public bool lastCancelInfo(InAppPurchaseManager manager)
	{
		setLoading(false);
		showMessage("PaymentControll.lastCancelInfo");
		return true;
	}

	void Update()
	{
		InAppPurchaseManager manager = InAppPurchaseManager.GetInstance();
		manager.setInterface(this);
		manager.Update();
		if (!manager.isPaymentProcessing())
		{
			setLoading(false);
		}
	}

	void OnDestroy()
	{
		setLoading(false);
		InAppPurchaseManager.GetInstance().setInterface(null);
	}
}
