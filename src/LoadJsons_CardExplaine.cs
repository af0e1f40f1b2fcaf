/// <summary>
/// Fixes ILoadJsonUserDefault's type argument to CardExplaine; adds no members or overrides.
/// </summary>
public class LoadJsons_CardExplaine : ILoadJsonUserDefault<CardExplaine>
{
}
