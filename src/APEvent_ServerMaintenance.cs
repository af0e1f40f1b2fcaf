/*
 * Closing the maintenance notice plays the cancel sound and deactivates the ServerMaintenance
 * location's state.
 */
using UnityEngine;

public class APEvent_ServerMaintenance : AttachPrefabEvent_Base
{
	private void Event_Select_Close(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		LocationEntityBase<ServerMaintenance>.getInstance().state.callNonActive();
	}
}
