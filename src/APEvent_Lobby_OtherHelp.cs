/// <summary>
/// The close handler plays the cancel sound and deactivates the help location's state.
/// </summary>
public class APEvent_Lobby_OtherHelp : AttachPrefabEvent_Base {
    private void Event_Select_Close() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
        LocationEntityBase<Lobby_OtherHelp>.getInstance().state.callNonActive();
    }
}
