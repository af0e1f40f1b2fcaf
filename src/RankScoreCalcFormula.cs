/// <summary>
/// Holds the coefficients of a ranking score calculation: quest type, a fixed base score, a turn
/// coefficient, coefficients for damage dealt and taken, and a repeat coefficient. The static
/// readonly fields give the defaults, and SetDefaultValue copies them into the properties: NORMAL
/// quest, base 20000, turn 3500, dealt 1.25, taken 0.75, repeat 1.0. A new instance keeps NONE and
/// zeros until SetDefaultValue or the setters run.
/// </summary>
public class RankScoreCalcFormula
{
	//クエストの種類
	public enum eQuestType
	{
		NONE = 0,
		/// <summary>
		/// Implicit numbering gives NORMAL 1 and RANKING 2, so RANKING_QUESTTYPE_DEFAULT holds 1.
		/// </summary>
		NORMAL,		// 通常クエスト
		RANKING		// ランキングクエスト
	}
	//デフォルトの値
	public static readonly int	RANKING_QUESTTYPE_DEFAULT	 = (int)eQuestType.NORMAL;	// 通常クエスト
	public static readonly int	RANKING_TURNBASESCORE_DEFAULT = 20000;
	public static readonly float RANKING_TURNRATE_DEFUALT	 = 3500f;
	public static readonly float RANKING_GIVEDMGRATE_DEFAULT = 1.25f;
	public static readonly float RANKING_RECVDMGRATE_DEFUALT = 0.75f;
	public static readonly float RANKING_NANDORATE_DEFUALT	 = 1.0f;
	public static readonly float RANKING_SCORERATE_DEFUALT	 = 1.0f;

	/// <summary>クエストの種類</summary>
	public eQuestType	questType	{get;set;}
	/// <summary>固定値</summary>
	public int			turnBaseScore	{get;set;}
	/// <summary>基準ターン数の係数</summary>
	public float		turnRate	{get;set;}
	/// <summary>与ダメージの係数</summary>
	public float		giveDmgRate	{get;set;}
	/// <summary>被ダメージの係数</summary>
	public float		recvDmgRate	{get;set;}
	/// <summary>何度目係数</summary>
	public float		nandoRate	{get;set;}

	/// <summary>デフォルト値を設定する</summary>
	public void SetDefaultValue()
	{
		questType	 = eQuestType.NORMAL;
		turnBaseScore = RANKING_TURNBASESCORE_DEFAULT;
		turnRate	 = RANKING_TURNRATE_DEFUALT;
		giveDmgRate	 = RANKING_GIVEDMGRATE_DEFAULT;
		recvDmgRate  = RANKING_RECVDMGRATE_DEFUALT;
		nandoRate	 = RANKING_NANDORATE_DEFUALT;
	}
}
