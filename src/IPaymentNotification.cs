/*
 * Receives InAppPurchaseManager callbacks: processing state, receipts with transaction ids, last
 * errors with invalid product ids, and cancellation.
 */
using UnityEngine;

public interface IPaymentNotification
{
	void processing(InAppPurchaseManager manager, bool paymenting);
	void paymentInfo(InAppPurchaseManager manager, PaymentReceiptData[] payments, string transactionIds);
	bool lastErrorInfo(InAppPurchaseManager manager, string[] lastErrorMessages, string[] lastErrorInvalidProductIds);
	bool lastCancelInfo(InAppPurchaseManager manager);
}
