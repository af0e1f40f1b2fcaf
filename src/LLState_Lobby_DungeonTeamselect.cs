/// <summary>
/// The team select panel over the dungeon map (Lobby_DungeonTeamselect).
/// </summary>
public class LLState_Lobby_DungeonTeamselect : LLState_Lobby_DungeonChildBase<Lobby_DungeonTeamselect>
{
}
