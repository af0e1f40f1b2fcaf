/*
 * Back handler for the payment screen: plays the cancel sound and removes the LLState_PurchasePay
 * addition state from BackGroundFrame.
 */
using UnityEngine;
using LitJson;

public class APEvent_PurchasePay : APEvent_PurchaseBase {
	#region UI_Event_Callback



	virtual protected void Event_Select_Back(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

		ILocationLoaderOnState lls = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_PurchasePay));
		
		// Only removes the state when it is currently attached; otherwise nothing else happens.
		if(lls!=null)
			LocationEntityBase<BackGroundFrame>.RemoveLocation(lls);
	}
	#endregion






}
