/// <summary>
/// The reward panel of a sub-quest over the dungeon map (Lobby_DungeonRemuneration).
/// </summary>
public class LLState_Lobby_DungeonRemuneration : LLState_Lobby_DungeonChildBase<Lobby_DungeonRemuneration>
{
}
