/// <summary>
/// The shop's settings, read from Json/LoadJsons_LobbyShopSetting.txt.
/// </summary>
public class LoadJsons_LobbyShopSetting : ILoadJsonUserDefault<LobbyShopSetting>
{
}
