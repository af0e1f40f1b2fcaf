/*
 * Close button of the user agreement screen. It plays the cancel sound and calls callNonActive on
 * the state of the Lobby_OtherUserAgreement instance.
 */
using UnityEngine;



/// <summary>
/// 利用規約エビデンス
/// </summary>
public class APEvent_Lobby_OtherUserAgreement : AttachPrefabEvent_Base
{
	#region private function

	/// <summary>
	/// 連携処理于「もどる」押下
	/// </summary>
	private void Event_Select_Close()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		LocationEntityBase<Lobby_OtherUserAgreement>.getInstance().state.callNonActive();
	}

	#endregion
}
