using System;

/// <summary>
/// The player's progress on one mission: how many times its condition is met against how many it
/// needs, and whether the reward is still to be taken.
/// </summary>
[Serializable]
public class MissionDetailData
{
	public enum MissionStatus
	{
		NotClear = 0,
		Cleared = 1,
		Received = 2,
	}

	public int missionId { get; set; }
	public int clearCount { get; set; }
	public int needClearCount { get; set; }
	public MissionStatus status { get; set; }
}
