/// <summary>
/// A panel of the co-op lobby: the room list a guest joins from (Lobby_CoopMatching).
/// LLState_Lobby_Coop loads it the first time it is chosen and then shows and hides it.
/// </summary>
public class LLState_Lobby_CoopMatching : LLState_Base<Lobby_CoopMatching>
{
}
