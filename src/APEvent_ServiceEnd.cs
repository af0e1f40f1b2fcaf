/*
 * Close handler: plays the cancel sound, then calls callNonActive on the ServiceEnd instance's
 * state.
 */
using UnityEngine;

public class APEvent_ServiceEnd : AttachPrefabEvent_Base {

	#region UI_Event_Callback
	private void Event_Select_Close(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		LocationEntityBase<ServiceEnd>.getInstance().state.callNonActive();
	}
	#endregion
}
