/// <summary>
/// Saved tutorial progress: finish flag, step, last id and chosen character ids.
/// </summary>
public class TutorialLog : ISavedata
{
	public int lastId { get; set; }
	public bool isFinish { get; set; }
	public int Step { get; set; }
	public int DecideCharID { get; set; }
	public int DecideCharIDGasya { get; set; }
}
