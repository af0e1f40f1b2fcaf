/// <summary>
/// One open co-op room: its host (gameuserId, name, level, leader card) and the quest it will
/// play.
/// </summary>
[System.Serializable]
public class CoopRoomInfo : ISetting
{
	public string roomId { get; set; }
	public string gameuserId { get; set; }
	public string userName { get; set; }
	public int userLevel { get; set; }
	public TrnMonster inventoryLeader { get; set; }
	public string partId { get; set; }
	public string questId { get; set; }
	public int needStamina { get; set; }
}
