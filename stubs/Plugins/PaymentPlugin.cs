// Stand-in for the native in-app purchase bridge (store kit / billing): a device that has a store but whose purchases are never paid: a request is taken, then ends as cancelled, with no transaction and no receipt. Only a test's own call to AnswerPaidForTest makes a request end paid.
using System.Collections.Generic;

public static class PaymentPlugin
{
	private class Transaction
	{
		public string transactionId;
		public string receipt;
	}

	private static bool answerPaid;
	private static int nextTransaction = 1;
	private static bool testMode;
	private static bool lastCancel;
	private static bool lastError;
	private static readonly List<Transaction> transactions = new List<Transaction>();

	/// <summary>
	/// For tests only: with true, each later request completes as paid, leaving one transaction
	/// with a receipt until FinishTransaction.
	/// </summary>
	public static void AnswerPaidForTest(bool paid)
	{
		answerPaid = paid;
	}

	public static void Initialize(int gameId, string base64EncodedPublicKey) { }
	public static void SetupInAppPurchaseManager() { }
	public static void ReleaseInAppPurchaseManager()
	{
		transactions.Clear();
		lastCancel = lastError = false;
	}

	public static bool CanMakePurchases() { return true; }

	/// <summary>
	/// Starts a purchase of productId. The store answers at once: unpaid, the purchase is
	/// cancelled; paid (tests only), a transaction with its receipt is left.
	/// </summary>
	public static bool RequestProductData(string productId)
	{
		if (string.IsNullOrEmpty(productId)) return false;
		if (answerPaid)
		{
			string id = (nextTransaction++).ToString();
			transactions.Add(new Transaction { transactionId = id, receipt = "receipt:" + productId + ":" + id });
		}
		else
		{
			lastCancel = true;
		}
		return true;
	}

	public static bool RequestProductDetails(string[] productIds) { return productIds != null; }

	public static bool IsPurchaseProcessing() { return false; }
	public static bool IsPaymenting() { return false; }

	public static int GetTransactionCount() { return transactions.Count; }
	public static string GetTransactionIds()
	{
		var ids = new List<string>();
		foreach (var t in transactions) ids.Add(t.transactionId);
		return string.Join(",", ids);
	}
	public static int GetReceiptListSize() { return transactions.Count; }
	public static string GetReceiptListAtIndex_TransactionId(int index) { return transactions[index].transactionId; }
	public static string GetReceiptListAtIndex_ReceiptStr(int index) { return transactions[index].receipt; }

	public static bool FinishTransaction(string transactionId)
	{
		return transactions.RemoveAll(t => t.transactionId == transactionId) > 0;
	}

	public static bool IsPurchaseLastCancel() { return lastCancel; }
	public static bool ClearPurchaseLastCancel() { lastCancel = false; return true; }
	public static bool IsPurchaseLastError() { return lastError; }
	public static bool ClearPurchaseLastError() { lastError = false; return true; }
	public static int GetLastErrorTransactionListSize() { return 0; }
	public static string GetLastErrorTransactionListAtIndex(int index) { return null; }
	public static int GetLastInvalidProductListSize() { return 0; }
	public static string GetLastInvalidProductListAtIndex(int index) { return null; }

	public static bool IsPurchaseTestMode() { return testMode; }
	public static void SetPurchaseTestMode(bool val) { testMode = val; }
	/// <summary>The store lists no test prices.</summary>
	public static int GetTestProductPrice(string productId) { return 0; }
}
