/// <summary>
/// The helper list over the dungeon map (Lobby_DungeonCoop).
/// </summary>
public class LLState_Lobby_DungeonCoop : LLState_Lobby_DungeonChildBase<Lobby_DungeonCoop>
{
}
