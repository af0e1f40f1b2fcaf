/*
 * Handles the ranking top screen's buttons: each plays the accept sound and switches the lobby
 * child state to the reward, list or explanation screen, the first two also showing their
 * information window text. backState plays the cancel sound and returns to the dungeon state,
 * opening its information window.
 */
using UnityEngine;

class APEvent_Lobby_Ranking : APEvent_Lobby_ChildBase
{
#region UI_Event_Callback
	/** ランキング報酬 */
	private void Event_Select_Reward(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_RankingReward));
		APEvent_Lobby_Home.callInformationWindow("Ranking.Event_Select_Reward");
	}

	/** ランキング */
	private void Event_Select_Ranking(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_RankingList));
		APEvent_Lobby_Home.callInformationWindow("Ranking.Event_Select_Ranking");
	}

	/** ランキング説明 */
	private void Event_Select_Explanation(){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_RankingView));
	}

#endregion

#region カスタム実装
	protected override System.Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

		// Left for APEvent_Lobby_Dungeon as the message to act on after the dungeon state is
		// entered.
		APEvent_Lobby_Dungeon.reserve_massage = "Event_Select_EventQuest_Type1";
		APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Dungeon));
		return typeof(LLState_Lobby_Dungeon);
	}
#endregion

	private void Update()
	{
	}
}
