/*
 * Going back plays the cancel sound, calls the home information window, and returns the Home lobby
 * state.
 */
using System;

internal class APEvent_Lobby_Achievement : APEvent_Lobby_ChildBase
{
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Home));
		return typeof(LLState_Lobby_Home);
	}

	private void Update()
	{
	}
}
