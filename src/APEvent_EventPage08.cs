/*
 * Close handler for the EventPage08 screen: plays the cancel sound, then calls callNonActive on
 * the EventPage08 instance's state.
 */
using UnityEngine;

public class APEvent_EventPage08 : AttachPrefabEvent_Base {
#region UI_Event_Callback
	private void Event_Select_Close(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

		LocationEntityBase<EventPage08>.getInstance().state.callNonActive();
	}
#endregion
}
