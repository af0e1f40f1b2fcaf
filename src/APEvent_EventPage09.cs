/*
 * Close handler for the EventPage09 screen: plays the cancel sound, then calls callNonActive on
 * the EventPage09 instance's state.
 */
using UnityEngine;

public class APEvent_EventPage09 : AttachPrefabEvent_Base {
#region UI_Event_Callback
	private void Event_Select_Close(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

		LocationEntityBase<EventPage09>.getInstance().state.callNonActive();
	}
#endregion
}
