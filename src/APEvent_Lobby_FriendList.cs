/*
 * Back navigation plays the cancel sound and returns to the Friend lobby.
 */
using System;

internal class APEvent_Lobby_FriendList : APEvent_Lobby_ChildBase
{
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		return typeof(LLState_Lobby_Friend);
	}
}
