using System;
using LitJson;

/// <summary>
/// Reply of StartQuest: the instance id EndQuest must send back, and the quest's settings
/// (QuestData "PlayerSetting" and "EnemySetting" rows, "RankSetting" score thresholds).
/// </summary>
[Serializable]
public class QuestStartResult : ISetting
{
	public int instanceId { get; set; }
	public JsonData QuestData { get; set; }
}
