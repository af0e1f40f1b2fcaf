/// <summary>
/// The shop menu entries, read from Json/LoadJsons_LobbyShopMenu.txt.
/// </summary>
public class LoadJsons_LobbyShopMenu : ILoadJsonUserDefault<LobbyShopMenu>
{
}
