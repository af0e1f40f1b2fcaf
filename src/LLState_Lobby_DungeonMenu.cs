/// <summary>
/// The event quest menu over the dungeon map (Lobby_DungeonMenu).
/// </summary>
public class LLState_Lobby_DungeonMenu : LLState_Lobby_DungeonChildBase<Lobby_DungeonMenu>
{
}
