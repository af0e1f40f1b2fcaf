/// <summary>
/// Fixes ILoadJsonUserDefault's type argument to MstEvolution; adds no members or overrides.
/// </summary>
public class LoadJsons_MstEvolution : ILoadJsonUserDefault<MstEvolution>
{
}
