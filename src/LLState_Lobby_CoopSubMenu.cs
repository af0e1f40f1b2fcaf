/// <summary>
/// A panel of the co-op lobby: the host's sub-quest list (Lobby_CoopSubMenu).
/// LLState_Lobby_Coop loads it the first time it is chosen and then shows and hides it.
/// </summary>
public class LLState_Lobby_CoopSubMenu : LLState_Base<Lobby_CoopSubMenu>
{
}
