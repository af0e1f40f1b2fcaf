/*
 * Wraps a native payment plugin as a singleton and reports purchase progress through an
 * IPaymentNotification handler. Update must be called each frame after setInterface. While a
 * purchase is processing it reports progress; otherwise it delivers pending receipts and
 * transaction ids, then any cancel or error state. The request methods refuse to start while a
 * purchase is in progress.
 */
using UnityEngine;

/// <summary>
/// Pairs one transaction id with its receipt text, read by index from the plugin.
/// </summary>
public struct PaymentReceiptData{
	public PaymentReceiptData( string transactionId, string receiptStr ){
		_transactionId = transactionId;
		_receiptStr = receiptStr;
	}

	public string _transactionId;
	public string _receiptStr;
}

public class InAppPurchaseManager : Singleton<InAppPurchaseManager>
{
	private IPaymentNotification _paymentInterface = null;

	public void Setup( int gameId, string base64EncodedPublicKey )
	{
		PaymentPlugin.Initialize( gameId, base64EncodedPublicKey );
		PaymentPlugin.SetupInAppPurchaseManager();
	}
	
	public void Update()
	{
		// With no handler set, Update does nothing and plugin state stays pending.
		if ( _paymentInterface == null ) {
			return;
		}

		if ( PaymentPlugin.IsPurchaseProcessing() ) {
			
			_paymentInterface.processing( this, PaymentPlugin.IsPaymenting() );
			
		} else {
			
			int count = PaymentPlugin.GetTransactionCount();
			if ( 0 < count ) {
				
				int receiptCount = PaymentPlugin.GetReceiptListSize();
				// Stays null when the plugin holds no receipts, so the handler must accept null.
				PaymentReceiptData[] receiptList = null;
				if ( 0 < receiptCount ) {
					
					receiptList = new PaymentReceiptData[receiptCount];
					for ( int i = 0; i < receiptCount; ++i ) {
						receiptList[i]
							= new PaymentReceiptData(
							PaymentPlugin.GetReceiptListAtIndex_TransactionId( i ),
							PaymentPlugin.GetReceiptListAtIndex_ReceiptStr( i ) );
					}
				}
				
				_paymentInterface.paymentInfo( this, receiptList, PaymentPlugin.GetTransactionIds() );
			}

			// The && skips the handler when no cancel is pending. The flag is cleared only when
			// the handler returns true; otherwise the cancel is reported again on the next Update.
			if ( isLastCancel() && _paymentInterface.lastCancelInfo( this )) {

				clearLastCancel();
			}

			if ( isLastError() ) {

				int errorTransactionCount = PaymentPlugin.GetLastErrorTransactionListSize();
				string[] errorTransactionList = null;
				if ( 0 < errorTransactionCount ) {
					errorTransactionList = new string[errorTransactionCount];
					for ( int i = 0; i < errorTransactionCount; ++i ) {
						errorTransactionList[i] = PaymentPlugin.GetLastErrorTransactionListAtIndex( i );
					}
				} 

				int invalidProductCount = PaymentPlugin.GetLastInvalidProductListSize();
				string[] invalidProductList = null;
				if ( 0 < invalidProductCount ) {
					invalidProductList = new string[invalidProductCount];
					for ( int i = 0; i < invalidProductCount; ++i ) {
						invalidProductList[i] = PaymentPlugin.GetLastInvalidProductListAtIndex( i );
					}
				} 

				// As with cancel, the error stays set and is reported every frame until the
				// handler returns true. Either list is null when empty.
				if ( _paymentInterface.lastErrorInfo( this
				                                     ,errorTransactionList
				                                     ,invalidProductList )) {
					
					clearLastError();
				}
			}
		}
	}
	
	public void Destruct()
	{
		PaymentPlugin.ReleaseInAppPurchaseManager();
	}

	public bool isPaymentProcessing()
	{
		return PaymentPlugin.IsPurchaseProcessing();
	}

	public bool isPaymentReceipt()
	{
		return 0 < PaymentPlugin.GetReceiptListSize();
	}

	public bool isEnablePayment()
	{
		return PaymentPlugin.CanMakePurchases();
	}

	public bool clearLastError()
	{
		return PaymentPlugin.ClearPurchaseLastError();
	}
	
	public bool clearLastCancel()
	{
		return PaymentPlugin.ClearPurchaseLastCancel();
	}

	public bool isLastError()
	{
		return PaymentPlugin.IsPurchaseLastError();
	}
	
	public bool isLastCancel()
	{
		return PaymentPlugin.IsPurchaseLastCancel();
	}

	public bool isTestMode()
	{
		return PaymentPlugin.IsPurchaseTestMode();
	}

	public void setTestMode( bool val )
	{
		PaymentPlugin.SetPurchaseTestMode( val );
	}

	public int getTestProductPrice( string productId )
	{
		return PaymentPlugin.GetTestProductPrice( productId );
	}


	public void setInterface( IPaymentNotification paymentInterface)
	{
		_paymentInterface = paymentInterface;
	}

	/// <summary>
	/// Returns false without calling the plugin if a purchase is already processing or purchases
	/// are unavailable.
	/// </summary>
	public bool startPayment( string productId )
	{
		if ( isPaymentProcessing() ) {
			return false;
		}

		if ( !isEnablePayment() ) {
			return false;
		}

		return PaymentPlugin.RequestProductData( productId );
	}


	public bool requestProductDetails( string[] productIds )
	{
		if ( isPaymentProcessing() ) {
			return false;
		}

		if ( !isEnablePayment() ) {
			return false;
		}
		
		return PaymentPlugin.RequestProductDetails( productIds );
	}

	/// <summary>
	/// Refused while a purchase is processing; unlike startPayment, it does not check whether
	/// purchases are enabled.
	/// </summary>
	public bool finishPayment( string transactionId )
	{
		if ( isPaymentProcessing() ) {
			return false;
		}

		return PaymentPlugin.FinishTransaction( transactionId );
	}
}
