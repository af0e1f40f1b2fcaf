using UnityEngine;

/// <summary>
/// Shows a listed room's host leader card on its row's card object.
/// </summary>
public class CoopRoomItem : MonoBehaviour
{
	internal void Initialize(APEvent_Lobby_CoopMatching from)
	{
		RoomItemTelegram telegram = APEvent_Lobby_CoopMatching.getFriendTelegram(from);
		if (telegram.frienddata == null || telegram.prefabCard == null)
		{
			return;
		}
		QuestCoopItem.SetCard(telegram.prefabCard, telegram.frienddata.inventoryLeader);
	}
}
