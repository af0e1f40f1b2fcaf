/*
 * Back navigation plays the cancel sound and returns to the Monster lobby state.
 */
using System;

internal class APEvent_Lobby_MonsterCardBox : APEvent_Lobby_ChildBase {
	protected override Type backState() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		return typeof(LLState_Lobby_Monster);
	}
}
