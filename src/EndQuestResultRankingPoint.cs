/// <summary>クエスト終了時のランキングスコア</summary>
public class EndQuestResultRankingPoint
{
	/// <summary>
	/// The difference afterTotalScore minus beforeTotalScore is the change one quest made to the
	/// total.
	/// </summary>
	public long afterTotalScore { get; set; }	//更新後の累積スコア
	public long beforeTotalScore { get; set; }	//更新前の累積スコア
	public long beforeHighScore { get; set; }	//更新前の最大スコア
}
