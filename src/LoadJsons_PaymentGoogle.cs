/*
 * Builds the post parameter for a Google store payment and turns the server's payment status codes
 * into a dialog. getPaymentPostParameter takes the first receipt string and passes it to
 * cryptReceipt together with Account.Param.session_key, then sends the result under the single key
 * "data". OnDataStatus lets the base class handle the status first, then opens a one-button dialog
 * whose three text parts come from a comma-separated message. ProviderID returns 2 here, against 1
 * for the Apple counterpart.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using WebSocketSharp;

public class LoadJsons_PaymentGoogle : LoadJsons_PaymentBase {
    private MD5CryptoServiceProvider _md5 = new MD5CryptoServiceProvider();

	public LoadJsons_PaymentGoogle() {
	}

	public override string getMyApiName() {
		return ApiTarget.Name.PaymentGoogle.ToString();
	}

    protected override void getPaymentPostParameter(Dictionary<string, object> param) 
    {
        // This is null when receipt_data is null, and that null is still passed on to
        // cryptReceipt.
        string receiptStr = getReceiptStr(receipt_data);
        // These logs write the receipt text and its encrypted form to the Unity console.
        Debug.Log("********* getPaymentPostParameter **********");
        Debug.Log( receiptStr );
           
        // The key is read from the account at call time, so a session key must already be set
        // before the payment is posted.
        string cryptData = cryptReceipt(receiptStr, Account.Param.session_key);
        Debug.Log(cryptData);

        param.Add("data", cryptData);
    }

	public override void OnDataStatus(int status) {
        base.OnDataStatus(status);
        string message = null;
        // Only codes 50000 to 50009 have their own keys here. Apple's 50010 and 50011 fall to the
        // default message, as does any other unmatched value.
        switch ((status0)status) {
            case status0.payment_failed:            message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.payment_failed"            ); break;
            case status0.payment_access_faied:      message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.payment_access_faied"      ); break;
            case status0.payment_invalid_response:  message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.payment_invalid_response"  ); break;
            case status0.unknown_product_id:        message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.unknown_product_id"        ); break;
            case status0.payment_processed:         message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.payment_processed"         ); break;
            case status0.invalid_bundle_id:         message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.invalid_bundle_id"         ); break;
            case status0.payment_error:             message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.payment_error"             ); break;
            case status0.payment_not_found_product: message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.payment_not_found_product" ); break;
            case status0.payment_not_supported:     message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.payment_not_supported"     ); break;
            case status0.payment_invalid_status:    message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.payment_invalid_status"    ); break;
            default:                                message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.default"                       ); break;
        }
        // The text is split on commas into at least three parts: the dialog's two strings and the
        // submit label. With fewer parts, indexing throws.
        if (message != null) {
            var em = message.Split(new char[]{ ',' });
            DialogController.setActive(new string[] { em[0], em[1] }, 
                 new Dictionary<DialogController.selector, DialogController.Customize>{
                    {
                        DialogController.selector.submit, new DialogController.Customize() {
                            text = em[2],
                            action = () => { DialogController.setActive(false); }
                        }
                    }
                }
            );
        }
    }

	protected override int ProviderID {
		get {
			return 2;
		}
	}

    /// <summary>
    /// Pairs an order id with a product id, set once by the constructor.
    /// </summary>
    private class DummyPaymentData {
        public string orderId;
        public string productId;

        public DummyPaymentData(string orderId, string productId) {
            this.orderId = orderId;
            this.productId = productId;
        }
    }

    /// <summary>
    /// A null array logs an error and returns null. A non-null array must not be empty, since only
    /// index 0 is read.
    /// </summary>
    private string getReceiptStr(PaymentReceiptData[] receiptData) {
        string receiptStr = null;

        if (receiptData == null) {
            Debug.LogError("ReceiptData is null");
            receiptStr = null;
        } 
		else {
            receiptStr = receiptData[0]._receiptStr;
        }

        return receiptStr;
    }

	/// <summary>
	/// This enum has no 50010 or 50011, unlike the Apple version, so those statuses reach the
	/// default case.
	/// </summary>
	private enum status0 {
		payment_failed              = 50000,
        payment_access_faied        = 50001,
        payment_invalid_response    = 50002,
        unknown_product_id          = 50003,
        payment_processed           = 50004,
		invalid_bundle_id           = 50005,
        payment_error               = 50006,
        payment_not_found_product   = 50007,
        payment_not_supported       = 50008,
        payment_invalid_status      = 50009
	}
}
