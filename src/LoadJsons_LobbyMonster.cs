/// <summary>
/// Loads the Monster menu's table (Json/LoadJsons_LobbyMonster.txt) with the Lobby_Monster screen.
/// </summary>
public class LoadJsons_LobbyMonster : ILoadJsonUserDefault<LobbyMonster>
{
}
