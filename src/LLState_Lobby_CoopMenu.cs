/// <summary>
/// A panel of the co-op lobby: the host's quest menu (Lobby_CoopMenu).
/// LLState_Lobby_Coop loads it the first time it is chosen and then shows and hides it.
/// </summary>
public class LLState_Lobby_CoopMenu : LLState_Base<Lobby_CoopMenu>
{
}
