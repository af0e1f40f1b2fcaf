/*
 * Back handling for the shop item sub-screen. It plays the cancel sound and returns
 * LLState_Lobby_Shop as the state to go back to.
 */
using System;
using UnityEngine;



internal class APEvent_Lobby_ShopItem : APEvent_Lobby_ChildBase
{
	#region define

	#endregion
	
	#region private function
	
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_Shop);
	}
	
	#endregion
	
	#region event function

	#endregion
}
