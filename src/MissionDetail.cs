using System;

/// <summary>
/// A mission as the mission list shows it: its text, its reward text, the detail shown in the
/// detail dialog, and the player's progress on it.
/// </summary>
[Serializable]
public class MissionDetail : ISetting
{
	public string content { get; set; }
	public string reward { get; set; }
	public string detail { get; set; }
	public MissionDetailData data { get; set; }
}
