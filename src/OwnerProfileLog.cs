/// <summary>
/// Saved record holding a leader model name, stored through ISavedata.
/// </summary>
public class OwnerProfileLog : ISavedata
{
	public string LeaderModel { get; set; }
}
