/*
 * Defines the payment response shape and a base loader for payment requests. Subclasses supply
 * ProviderID and add their own POST fields after provider_id and age_type. On load, it starts
 * polling the owner profile loader before running the base handling. It stores the server's data
 * status in DataStatus. On error, it shows a localized two-button dialog: the first button retries
 * and the second destroys this component. cryptReceipt packs a receipt string for sending.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using LitJson;

[Serializable]
public class PaymentResult : ISetting {
	[Serializable]
	public class PaymentInfo
	{
		public int result { get; set; }
		public string info { get; set; }
		public string product_id { get; set; }
		public string order_id { get; set; }
		public int addPaidPoint { get; set; }
		public int bonusPaidPoint { get; set; }
		public int periodPaymentPrice { get; set; }
	}

	public int status { get; set; }
	public int paidPoint { get; set; }
	public int periodPaymentPrice { get; set; }
	public string product_id { get; set; }
	public string order_id { get; set; }
	public int addPaidPoint { get; set; }
	public int bonusPaidPoint { get; set; }
	public int paymentNum { get; set; }
	public PaymentInfo[] paymentList { get; set; }
}

public abstract class LoadJsons_PaymentBase : ILoadJsonUserNlib<JsonData_Payment, PaymentResult> {
	public PaymentReceiptData[] receipt_data = null;
	public string transaction_ids;
	public int age_type;

	private int data_status = 0;
	protected abstract void getPaymentPostParameter(Dictionary<string, object> param);
	protected LoadJsons_PaymentBase() {}

	protected abstract int ProviderID { get; }

	/// <summary>
	/// Reads the result stored under key "0" of the parsed response.
	/// </summary>
	public PaymentResult getPaymentResult() {
		return Get<PaymentResult>("0");
	}

	public int DataStatus {
		get { return data_status; }
		private set { data_status = value; }
	}

	public override void OnLoad() {
		// Owner profile polling is created before base.OnLoad runs.
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);
		base.OnLoad();
	}

	public override void OnDataStatus(int status) {
		DataStatus = status;
	}

	public override void OnError(object message){
		// The message is one comma-separated string, formatted with result_code and data_status.
		// It must split into at least four parts: the first two are passed to the dialog, and the
		// third and fourth are used as the button labels.
		string[] msg = getMessage(new object[]{response_container.result_code, response_container.data_status});

		Dictionary<DialogController.selector, DialogController.Customize> l =
			new Dictionary<DialogController.selector, DialogController.Customize>();
		// Closes the dialog with a callback. The callback adds a Timer to this gameObject, which
		// calls Reload after 0.1 seconds.
		l.Add (DialogController.selector.yes, new DialogController.Customize () {
			text = msg[2],
			action = () => {Action callback = () => {gameObject.AddComponent<Timer>().WaitForCallback(0.1f, () => {Reload();});}; DialogController.setActive (false, callback) ;}
		});
		// Closes the dialog and destroys this component, so no retry happens.
		l.Add (DialogController.selector.no, new DialogController.Customize () {
			text = msg[3],
			action = () => {DialogController.setActive (false, false); UnityEngine.Object.Destroy (this);}
		});

		DialogController.setActive (new string[]{msg[0], msg[1]}, l);
	}

	private string[] getMessage(object[] obj = null){
		return Messages.get (LocationEntityBase<BackGroundFrame>.getInstance().transform, "LoadJsons_PaymentBase.getMessage", obj ?? new object[]{}).Split(new char[]{','});
	}

    protected override Dictionary<string, object> getNlibPostParameter() {
		Dictionary<string, object> postParam = new Dictionary<string, object>();
		// These two keys are added before the subclass hook runs. A subclass that adds the same
		// key again makes Dictionary.Add throw ArgumentException.
		postParam.Add("provider_id", ProviderID);
		postParam.Add("age_type", age_type);
		
		getPaymentPostParameter(postParam);
		
		return postParam;
	}

	/// <summary>
	/// Compresses, encrypts and Base64-encodes receipt data
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="sessionKey">Session key.</param>
	protected string cryptReceipt(string data, string sessionKey) {
		if (string.IsNullOrEmpty(data)) {
			return string.Empty;
		}

		// Compressed output is written into this fixed 4096-byte buffer at level 3. A non-positive
		// length from GZDeflate gives an empty string.
		byte[] deflateData = new byte[4096];
		byte[] rawData = System.Text.Encoding.UTF8.GetBytes(data);

		int retLength = PluginInterface.GZDeflate(deflateData, rawData, rawData.Length, 3);
		if(retLength <= 0){
			return string.Empty;
		}
		
		// Only the first retLength bytes are encrypted in place with sessionKey, and exactly that
		// range is Base64-encoded.
		PackUtility.cryptDataFromKey(true, deflateData, 0, retLength, sessionKey, true);
		string b64String = System.Convert.ToBase64String(deflateData, 0, retLength);
		
		return b64String;
	}
}
