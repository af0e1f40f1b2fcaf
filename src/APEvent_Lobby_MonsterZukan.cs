using System;

internal class APEvent_Lobby_MonsterZukan : APEvent_Lobby_ChildBase {
	protected override Type backState() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		// The monster book belongs to the Other menu, so back goes there.
		return typeof(LLState_Lobby_Other);
	}
}
