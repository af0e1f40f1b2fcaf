/// <summary>
/// The matching lobby screen (MatchingLobby), opened from the co-op lobby in place of the lobby;
/// the back key returns to the lobby.
/// </summary>
public class LLState_MatchingLobby : LLState_Base<MatchingLobby>
{
	public override void OnBackButton()
	{
		BackGroundFrame.next_state = new LLState_Lobby();
	}
}
