/*
 * Back navigation plays the cancel sound, calls the home information window and returns to Home.
 */
using System;

internal class APEvent_Lobby_PresentBox : APEvent_Lobby_ChildBase {
	protected override Type backState() {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
        APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Home));
        return typeof(LLState_Lobby_Home);
    }
}
