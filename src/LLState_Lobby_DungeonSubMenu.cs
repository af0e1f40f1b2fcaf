/// <summary>
/// The sub-quest list of a map spot over the dungeon map (Lobby_DungeonSubMenu).
/// </summary>
public class LLState_Lobby_DungeonSubMenu : LLState_Lobby_DungeonChildBase<Lobby_DungeonSubMenu>
{
}
