/// <summary>
/// Fixes ILoadJsonUserDefault's type argument to MstUserLevel; declares no members or overrides.
/// </summary>
public class LoadJsons_MstUserLevel : ILoadJsonUserDefault<MstUserLevel>
{
}
