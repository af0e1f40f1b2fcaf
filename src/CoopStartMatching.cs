/// <summary>
/// The room opened by StartMatching: the room server's address (host, port, serverVersion as
/// its path), the pass to enter it and the matching id the quest end reports.
/// </summary>
[System.Serializable]
public class CoopStartMatching : ISetting
{
	public string roomId { get; set; }
	public string host { get; set; }
	public uint port { get; set; }
	public string serverVersion { get; set; }
	public string pass { get; set; }
	public uint matchingId { get; set; }
}
