/*
 * Ranking view page state. Activation sets requestList, and deactivation removes the page from the
 * background frame instead of hiding it.
 */
using UnityEngine;

public class LLState_Lobby_RankingView : LLState_Lobby_ChildBase<Lobby_RankingView> {
	public bool requestList;
	public LLState_Lobby_RankingView(bool startup_setactive = false) : base (startup_setactive) {

	}
	public override void callActive () {
		requestList = true;
		base.callActive ();
	}
	public override void callNonActive () {
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}
}
