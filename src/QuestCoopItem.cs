using UnityEngine;

/// <summary>
/// Shows a helper's leader and sub leader cards on its row of the dungeon's co-op list.
/// </summary>
public class QuestCoopItem : MonoBehaviour
{
	internal void Initialize(APEvent_Lobby_DungeonCoop from)
	{
		FriendItemTelegram telegram = APEvent_Lobby_DungeonCoop.getFriendTelegram(from);
		if (telegram.frienddata == null)
		{
			return;
		}
		SetCard(telegram.prefabCard, telegram.frienddata.inventoryLeader);
		SetCard(telegram.prefabCardSub, telegram.frienddata.inventorySubLeader);
	}

	/// <summary>Puts the monster on the card object; an empty slot (no monster) leaves the card as it is.</summary>
	public static void SetCard(GameObject cardObject, TrnMonster trn)
	{
		if (cardObject == null || trn == null || trn.inventoryId == 0)
		{
			return;
		}
		UICardControll card = cardObject.GetComponent<UICardControll>() ?? cardObject.AddComponent<UICardControll>();
		card.monsterJoin = new MonsterJoin { mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(trn.mstId), trn = trn };
		card.LabelParam = UICardControll.LabelParamEnum.Level;
	}
}
