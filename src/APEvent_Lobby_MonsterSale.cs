/*
 * Back returns to the Monster lobby. The cancel sound plays only through Event_Select_Back, not
 * through backState.
 */
using System;

internal class APEvent_Lobby_MonsterSale : APEvent_Lobby_ChildBase {
	protected override Type backState() {
		return typeof(LLState_Lobby_Monster);
	}

	protected void Event_Select_Back() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		changeState(backState());
	}
}
