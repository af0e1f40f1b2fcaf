using UnityEngine;

/// <summary>
/// Handlers of the co-op check-start screen: Event_Select_Entry starts the matched quest once both
/// players are ready, GoBackPrevState leaves the room for the previous co-op panel.
/// </summary>
public class APEvent_Lobby_CoopCheckStart : AttachPrefabEvent_Base
{
	public void Event_Select_Entry()
	{
		PublicStatus status = APEvent_Lobby_Coop.CurrentStatus;
		QuestListSub sub = APEvent_Lobby_Coop.current_questsub;
		// The partner plays as the quest's co-op member.
		QuestCooper partner = new QuestCooper() { gameuserId = status.mPartnerIds };

		LLState_QuestCheck check = new LLState_QuestCheck(
			int.Parse(sub.mapId),
			int.Parse(sub.partId),
			int.Parse(sub.questId),
			partner,
			sub.name, APEvent_Lobby_Coop.current_deck, GoBackPrevState);
		BackGroundFrame.additive_state = check;

		// The quest check builds its telegram once its state runs; the room's data goes on it then,
		// so the quest plays as the matched one.
		QueboxCollection.createQueboxAndAddQue(
			"APEvent_Lobby_CoopCheckStart.Event_Select_Entry." + GetHashCode(),
			() => check.QuestTelegramObject != null,
			() => {
				QuestCheckTelegram telegram = check.QuestTelegramObject;
				telegram.matchingflg = true;
				telegram.vsid = status.mClient != null ? status.mClient.mMyVsid : string.Empty;
				telegram.host = status.mUserHost;
				telegram.roomid = status.mRoomId;
				telegram.MatchingId = status.mMatchingId;
				telegram.partner_ids = status.mPartnerIds;
			});
	}

	public static void GoBackPrevState()
	{
		APEvent_Lobby_Coop.prevCoopState();
	}
}
