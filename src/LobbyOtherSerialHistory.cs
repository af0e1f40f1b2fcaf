using System;

/// <summary>
/// One code the player has entered (GetSerialCodeHistoryList): the campaign, the code and when.
/// </summary>
[Serializable]
public class LobbyOtherSerialHistory : ISetting
{
	public string cpId { get; set; }
	public string code { get; set; }
	public DateTime createDate { get; set; }
}
