/// <summary>
/// Fixes ILoadJsonUserDefault's type argument to HomeCardParam; declares no members or overrides.
/// </summary>
public class LoadJsons_HomeCardParam : ILoadJsonUserDefault<HomeCardParam>
{
}
