/*
 * Close button of this notice screen. It plays the cancel sound and calls callNonActive on the
 * state of the Lobby_OtherSpecific instance.
 */
using UnityEngine;



/// <summary>
/// 特商法に関する表記エビデンス
/// </summary>
public class APEvent_Lobby_OtherSpecific : AttachPrefabEvent_Base
{
	#region private function

	/// <summary>
	/// 連携処理于「もどる」押下
	/// </summary>
	private void Event_Select_Close()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		LocationEntityBase<Lobby_OtherSpecific>.getInstance().state.callNonActive();
	}

	#endregion
}
