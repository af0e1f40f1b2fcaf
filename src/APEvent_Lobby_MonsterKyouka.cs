/*
 * backState returns to the Monster lobby without playing any sound.
 */
using System;

internal class APEvent_Lobby_MonsterKyouka : APEvent_Lobby_ChildBase {
	protected override Type backState() {
		return typeof(LLState_Lobby_Monster);
	}
}
