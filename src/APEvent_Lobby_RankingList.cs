/*
 * Back from the ranking list goes to the ranking top only when GetRankingListStep returns true;
 * otherwise it stays in the list state silently.
 */
using UnityEngine;

class APEvent_Lobby_RankingList : APEvent_Lobby_ChildBase
{

#region カスタム実装
	protected override System.Type backState()
	{
		if( RankingList.getInstance().GetRankingListStep() == true )
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			APEvent_Lobby_Home.callInformationWindow("Ranking.Event_Select_RankingTop");

			return typeof(LLState_Lobby_Ranking);
		}

		return typeof(LLState_Lobby_RankingList);
	}
#endregion

	private void Update()
	{
	}
}
