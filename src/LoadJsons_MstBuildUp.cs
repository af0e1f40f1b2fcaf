/// <summary>
/// Fixes ILoadJsonUserDefault's type argument to MstBuildUp; declares no members or overrides.
/// </summary>
public class LoadJsons_MstBuildUp : ILoadJsonUserDefault<MstBuildUp>
{
}
