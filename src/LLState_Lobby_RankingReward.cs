/*
 * Ranking reward page state. Activation sets requestList and startMenu, a back press sets
 * onBackKey, and deactivation removes the page from the background frame rather than hiding it.
 */
using UnityEngine;

public class LLState_Lobby_RankingReward : LLState_Lobby_ChildBase<Lobby_RankingReward> {
	public bool requestList;
	public bool startMenu;
	public LLState_Lobby_RankingReward(bool startup_setactive = false) : base (startup_setactive) {
		onBackKey = false;
	}
	public override void callActive () {
		requestList = true;
		startMenu = true;
		base.callActive ();
	}
	public override void callNonActive () {
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}
	
	public void RemoveLocation(){		
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}
	
	public override void OnBackButton() {
		onBackKey = true;
	}
}
