//ランキングスコア報酬を扱う。

/// <summary>
/// Load jsons_ ranking score reward
///
/// ローダー_ランキングスコア報酬
/// </summary>
public class LoadJsons_RankingScoreReward : ILoadJsonUserDefault<RankingScoreReward>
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
    public static RankingScoreReward Get ( string index )
    {
        // This starting instance is always replaced, either by the lookup result or by null.
        RankingScoreReward result = new RankingScoreReward();

        try
        {
            // Any exception from the lookup is logged and turned into a null return, so callers
            // must check for null.
            result = ILoadJsonUserDefault<RankingScoreReward>.GetInstance().Get(index);
        }
        catch ( System.Exception ex )
        {
            Debug.LogWarning ( "LoadJsons_RankingScoreReward.Get : index {0}, Exception {1}" ,index , ex );
            result = null;
        }

        return result;
    }
}
