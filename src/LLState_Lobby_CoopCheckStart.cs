/// <summary>
/// A panel of the co-op lobby: the check-start room where both players meet, mark ready and
/// start (Lobby_CoopCheckStart). LLState_Lobby_Coop loads it when chosen and removes it when left.
/// </summary>
public class LLState_Lobby_CoopCheckStart : LLState_Base<Lobby_CoopCheckStart>
{
}
