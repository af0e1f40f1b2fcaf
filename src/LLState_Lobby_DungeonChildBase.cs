using UnityEngine;

/// <summary>
/// A panel over the dungeon map. Loaded the first time it is chosen, it shows itself once ready
/// while it is still the dungeon's current panel; the back key returns to the previous panel.
/// </summary>
public abstract class LLState_Lobby_DungeonChildBase<T> : LLState_Lobby_ChildBase<T> where T : LocationEntityBase<T>
{
	public LLState_Lobby_DungeonChildBase(bool startup_setactive = false) : base(startup_setactive){}

	private bool isCurrentPanel(){
		var dungeon = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Dungeon>();
		return dungeon != null && dungeon.currentLobbyState == GetType();
	}

	public override void callNonActive(){
		if(isCurrentPanel()){
			callActive();
			return;
		}
		base.callNonActive();
	}

	public override void OnBackButton(){
		if(!isActive() || EscKeyController.pressEscKey) return;
		EscKeyController.pressEscKey = true;
		APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
	}
}
