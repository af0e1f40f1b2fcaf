using UnityEngine;

/// <summary>
/// What a helper row of the dungeon's co-op list is built from: the helper and the prefabs of its
/// detail window and its two cards.
/// </summary>
public class FriendItemTelegram
{
	public QuestCooper frienddata;
	public GameObject prefabDetail;
	public GameObject prefabCard;
	public GameObject prefabCardSub;
}
