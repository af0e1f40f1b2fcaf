/// <summary>
/// The area (chapter) select popup over the dungeon map (Lobby_DungeonAreaSelectPopup).
/// </summary>
public class LLState_Lobby_DungeonAreaSelectPopup : LLState_Lobby_DungeonChildBase<Lobby_DungeonAreaSelectPopup>
{
}
