using UnityEngine;
using System;

/// <summary>
/// The dungeon (quest map) screen of the lobby. Its panels (menu, sub-menu, rewards, helper,
/// team select, area popup) are additive states shown one at a time over the map; the map itself
/// handles the back key (APEvent_Lobby_Dungeon.Update).
/// </summary>
public class LLState_Lobby_Dungeon : LLState_Lobby_Base<Lobby_Dungeon>
{
	private ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_DungeonMenu(),
		new LLState_Lobby_DungeonMenuRanking(),
		new LLState_Lobby_DungeonSubMenu(),
		new LLState_Lobby_DungeonRemuneration(),
		new LLState_Lobby_DungeonCoop(),
		new LLState_Lobby_DungeonTeamselect(),
		new LLState_Lobby_DungeonAreaSelectPopup(),
	};

	/// <summary>
	/// The panel shown over the map, or null while the map itself is shown.
	/// </summary>
	public Type currentLobbyState{get;set;}

	public LLState_Lobby_Dungeon(bool startup_setactive = false) : base(startup_setactive){}

	public override ILocationLoaderOnState[] subStateArray(){
		return states;
	}

	public override void changeSubState(Type t){
		changeLobbyState(t);
	}

	/// <summary>
	/// Shows the panel t and hides the others; a panel not loaded yet is added to the frame and
	/// shows itself once loaded. A type that is no panel (typeof(object) for the map) hides them all.
	/// </summary>
	public void changeLobbyState(Type t){
		currentLobbyState = null;
		foreach(var state in states){
			bool inside = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(state.GetType()) != null;
			if(state.GetType() == t){
				currentLobbyState = t;
				if(!inside){
					BackGroundFrame.additive_state = state;
				}
				state.callActive();
			}else if(inside && state.isActive()){
				state.callNonActive();
			}
		}
	}

	public override void OnBackButton(){
	}
}
