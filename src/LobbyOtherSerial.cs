using System;

/// <summary>
/// One serial-code campaign of the Other menu (GetSerialCodeList): the campaign id the code is
/// entered for, its name and when entry closes.
/// </summary>
[Serializable]
public class LobbyOtherSerial : ISetting
{
	public string cpId { get; set; }
	public string name { get; set; }
	public DateTime endDate { get; set; }
}
