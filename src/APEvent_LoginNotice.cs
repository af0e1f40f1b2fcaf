/*
 * Closing the login notice plays the cancel sound and deactivates the LoginNotice location's
 * state.
 */
using UnityEngine;

/// <summary>
/// login bonus 受け取りシーンのお知らせ用
/// </summary>
public class APEvent_LoginNotice : AttachPrefabEvent_Base
{

	private void Event_Select_Close(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		LocationEntityBase<LoginNotice>.getInstance().state.callNonActive();
	}
}
