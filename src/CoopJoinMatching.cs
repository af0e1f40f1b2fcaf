/// <summary>
/// The room entered by JoinMatching: the quest it plays (stageId) and, as for the host, the room
/// server's address, the pass and the matching id.
/// </summary>
[System.Serializable]
public class CoopJoinMatching : ISetting
{
	public class StageId
	{
		public string map_id { get; set; }
		public string part_id { get; set; }
		public string quest_id { get; set; }
	}

	public StageId stageId { get; set; }
	public string roomId { get; set; }
	public string host { get; set; }
	public uint port { get; set; }
	public string serverVersion { get; set; }
	public string pass { get; set; }
	public uint matchingId { get; set; }
}
