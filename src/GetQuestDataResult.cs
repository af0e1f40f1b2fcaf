using System;

/// <summary>
/// Reply of GetQuestData: the instance id of the quest the player broke off, for resuming it.
/// </summary>
[Serializable]
public class GetQuestDataResult : ISetting
{
	public int instanceId { get; set; }
}
