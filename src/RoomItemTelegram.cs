using UnityEngine;

/// <summary>
/// What a row of the co-op room list is built from: the room and the prefabs of its detail window
/// and its card.
/// </summary>
public class RoomItemTelegram
{
	public CoopRoomInfo frienddata;
	public GameObject prefabDetail;
	public GameObject prefabCard;
}
