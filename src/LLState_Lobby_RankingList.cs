/*
 * Ranking list page state. Each activation sets requestList, and a back press only sets onBackKey.
 */
using UnityEngine;

public class LLState_Lobby_RankingList : LLState_Lobby_ChildBase<Lobby_RankingList> {
	public bool requestList;
	public LLState_Lobby_RankingList(bool startup_setactive = false) : base (startup_setactive) {

	}
	public override void callActive () {
		requestList = true;
		base.callActive ();
	}
	public override void OnBackButton() {
		onBackKey = true;
	}
}
