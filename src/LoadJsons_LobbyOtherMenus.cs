/// <summary>
/// Fixes ILoadJsonUserDefault's type argument to LobbyOtherMenus; adds no members or overrides.
/// </summary>
public class LoadJsons_LobbyOtherMenus : ILoadJsonUserDefault<LobbyOtherMenus>
{
}
