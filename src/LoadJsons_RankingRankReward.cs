//ランキング用ランク報酬データを扱う。

/// <summary>
/// Load jsons_ ranking rank reward
///
/// ローダー_ランキングランク報酬
/// </summary>
public class LoadJsons_RankingRankReward : ILoadJsonUserDefault<RankingRankReward>
{
    /// <summary>
    /// Gets the name of the API.
    ///
    /// APIの名前を取得
    /// </summary>
    /// <returns>The API name.</returns>
    public override string getApiName() { return base.getApiName(); }

    /// <summary>
    /// Get the specified index.
    ///
    /// 指定したインデックスを取得
    /// </summary>
    /// <param name="index">Index.</param>
    public static RankingRankReward Get ( string index )
    {
        // This starting instance is always replaced, either by the lookup result or by null, so
        // callers never receive it.
        RankingRankReward result = new RankingRankReward();

        try
        {
            // Any exception from the lookup, such as an unknown index, is logged as a warning and
            // returns null, so callers must check for null.
            result = ILoadJsonUserDefault<RankingRankReward>.GetInstance().Get(index);
        }
        catch ( System.Exception ex )
        {
            // The message uses {0}/{1} placeholders, but the values are passed as extra arguments
            // rather than formatted in.
            Debug.LogWarning ( "LoadJsons_RankingRankReward.Get : index {0}, Exception {1}" ,index , ex );
            result = null;
        }

        return result;
    }
}

/// <summary>
/// Ranking rank reward
///
/// ランキングランク報酬
/// </summary>
[System.Serializable] public class RankingRankReward : ISetting
{
    /// <summary>
    /// The reward group identifier
    ///
    /// 報酬グループIDを格納する
    /// </summary>
    private int mGroupId		= new int();

    /// <summary>
    /// The type of the rank
    ///
    /// ランクの種類を格納する
    /// </summary>
    private int mRankType		= new int();

    /// <summary>
    /// The rank from
    ///
    /// ランク(From)を格納する
    /// </summary>
    private int mRankFrom		= new int();

    /// <summary>
    /// The rank to
    ///
    /// ランク(To)を格納する
    /// </summary>
    private int mRankTo			= new int();

    /// <summary>
    /// The reward category
    ///
    /// 報酬カテゴリを格納する
    /// </summary>
    private int mCategory		= new int();

    /// <summary>
    /// The reward identifier
    ///
    /// 報酬IDを格納する
    /// </summary>
    private int mId				= new int();

    /// <summary>
    /// The reward count
    ///
    /// 報酬数を格納する
    /// </summary>
    private int mCount			= new int();

	/// <summary>
	/// The need score
	///
	/// ランク条件スコア
	/// </summary>
	private int mNeedScore		= -1;

	/// <summary>
    /// Gets or sets the reward group identifier
    ///
    /// 報酬グループIDを取得 or 設定
    /// </summary>
    /// <value>The reward group identifier</value>
    public int reward_group_id { get { return mGroupId; } set { mGroupId = value; } }

    /// <summary>
    /// Gets or sets the type of the rank
    ///
    /// ランクタイプを取得 or 設定
    /// </summary>
    /// <value>The type of the rank</value>
    public int rank_type { get { return mRankType; } set { mRankType = value; } }

    /// <summary>
    /// Gets or sets the rank from
    ///
    /// ランク(From)を取得 or 設定
    /// </summary>
    /// <value>The rank from</value>
    public int rank_from { get { return mRankFrom; } set { mRankFrom = value; } }

    /// <summary>
    /// Gets or sets the rank to
    ///
    /// ランク(To)を取得 or 設定
    /// </summary>
    /// <value>The rank to</value>
    public int rank_to { get { return mRankTo; } set { mRankTo = value; } }

    /// <summary>
    /// Gets or sets the reward category
    ///
    /// 報酬カテゴリを取得 or 設定
    /// </summary>
    /// <value>The reward category</value>
    public int reward_category { get { return mCategory; } set { mCategory = value; } }

    /// <summary>
    /// Gets or sets the reward identifier
    ///
    /// 報酬IDを取得 or 設定
    /// </summary>
    /// <value>The reward identifier</value>
    public int reward_id { get { return mId; } set { mId = value; } }

    /// <summary>
    /// Gets or sets the reward count
    ///
    /// 報酬数を取得 or 設定
    /// </summary>
    /// <value>The reward count</value>
    public int reward_count { get { return mCount; } set { mCount = value; } }

    /// <summary>
    /// Gets or sets the need score
    ///
    /// 必須得点数を取得 or 設定
    /// </summary>
    /// <value>The need score</value>
    public int need_score { get { return mNeedScore; } set { mNeedScore = value; } }
}

/// <summary>
/// ランキングランク報酬ゲッター
/// </summary>
public class zRankingRankRewardGetter : ISettingGetter<RankingRankReward>
{
}
