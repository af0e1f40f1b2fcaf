/*
 * Back from the explanation screen plays the cancel sound, shows the ranking top window text and
 * returns the ranking state.
 */
using UnityEngine;

class APEvent_Lobby_RankingView : APEvent_Lobby_ChildBase
{

	#region カスタム実装
	protected override System.Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		APEvent_Lobby_Home.callInformationWindow("Ranking.Event_Select_RankingTop");
		return typeof(LLState_Lobby_Ranking);
	}
	#endregion

	private void Update()
	{
	}
}
