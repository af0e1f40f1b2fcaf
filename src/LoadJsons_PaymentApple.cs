/*
 * Builds the post parameters for an Apple store payment and turns the server's payment status
 * codes into a dialog. getPaymentPostParameter reads only the first entry of receipt_data and adds
 * its receipt text, a format flag and, if set, the transaction ids. OnDataStatus first passes the
 * status to the base class, then maps it to a message key and opens a one-button dialog that
 * closes itself. ProviderID returns 1 here; the Google counterpart returns 2.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using WebSocketSharp;

public class LoadJsons_PaymentApple : LoadJsons_PaymentBase {
	public LoadJsons_PaymentApple() {
	}

	public override string getMyApiName() {
		return ApiTarget.Name.PaymentApple.ToString();
	}

	/// <summary>
	/// A null receipt_data logs an error and adds nothing to param, so the request goes out without
	/// receipt fields.
	/// </summary>
	protected override void getPaymentPostParameter(Dictionary<string, object> param) 
    {
        if (receipt_data == null) {
            Debug.LogError("ReceiptData is null");
            return;
        }

		int receipt_format;
		// Any non-null receipt_data must hold at least one element, or getReceiptStr throws on
		// index 0.
		string receiptStr = getReceiptStr(this.receipt_data, out receipt_format);
		param.Add("format",      receipt_format);
		param.Add("receiptdata", receiptStr);
		// transaction_ids is optional: a null or empty string leaves the key out instead of
		// sending an empty value.
		if (!string.IsNullOrEmpty(this.transaction_ids)) {
			param.Add("transaction_ids", this.transaction_ids);
		}
	}

	public override void OnDataStatus(int status) {
        base.OnDataStatus(status);
        string message = null;
        // Any status not in status0 falls to the default key. For example, 0 or 200 shows the
        // "LoadJsons_Payment.default" message, and so does every code below 50000.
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
            case status0.payment_apple_errors:      message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.payment_apple_errors"      ); break;
            case status0.payment_invalid_bundle_id: message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.payment_invalid_bundle_id" ); break;
            default:                                message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_Payment.default"                       ); break;
        }
        // The message text must hold at least three comma-separated parts: the first two fill the
        // dialog and the third labels the submit button, or indexing throws.
        if (message != null) {
            var em = message.Split(new char[]{ ',' });
            // The submit action only hides the dialog, so no state change follows a payment error.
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
			return 1;
		}
	}

	/// <summary>
	/// The format is chosen from the first receipt alone; any later entries in the array are
	/// ignored.
	/// </summary>
	private string getReceiptStr(PaymentReceiptData[] receiptData, out int format) {
        // A null or empty _transactionId gives format 1, and any other value gives format 0. For
        // example, a receipt with transaction id "1000" is sent as format 0.
        format = string.IsNullOrEmpty(receiptData[0]._transactionId)
                ? 1
                : 0;
        return receiptData[0]._receiptStr;
    }
	
	/// <summary>
	/// Server status codes run from 50000 to 50011. The last two, 50010 and 50011, exist only in
	/// this Apple enum.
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
        payment_invalid_status      = 50009,
        payment_apple_errors        = 50010,
        payment_invalid_bundle_id   = 50011,
	}
}
