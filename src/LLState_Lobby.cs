using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// The lobby: loads the Lobby location (header, footer, information panel) and hosts the lobby
/// screens as additive states of the background frame. Home opens with the lobby, or the quest map
/// that a quest's reservation leads back to; the other screens are loaded the first time they are
/// chosen and are then shown and hidden.
/// </summary>
public class LLState_Lobby : LLState_Base<Lobby>
{
	private ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_Home(true),
		new LLState_Lobby_Monster(),
		new LLState_Lobby_QuestMode(),
		new LLState_Lobby_Dungeon(APEvent_Lobby_Dungeon.reserve_quest),
		new LLState_Lobby_Coop(),
		new LLState_Lobby_Shop(),
		new LLState_Lobby_Gasha(),
		new LLState_Lobby_Friend(),
		new LLState_Lobby_Other(),
		new LLState_Lobby_PresentBox(),
		new LLState_Lobby_Achievement(),
		new LLState_Lobby_MissionList(),
		new LLState_Lobby_Ranking(),
		new LLState_Lobby_Anime(),
	};

	public override void Execute()
	{
		base.Execute();
		// The header shows the profile as the server holds it after whatever led here (a quest won
		// or retired, the login bonus).
		OwnerProfileManager.Reload();
		// The screen marked last at construction is the one the lobby starts on: Home, or the quest
		// map while a quest start's reservation waits to be replayed there. It is opened once the
		// Lobby layer has loaded, since the screens bind their labels to the header's profile.
		APEvent_Lobby_ChildBase.now_state = currentChildState.ToString();
		var lobby = location_hundler;
		QueboxCollection.createQueboxAndAddQue("LLState_Lobby.Start." + GetHashCode(), () => lobby.isProgressFinish, () => {
			APEvent_Lobby_ChildBase.changeState(currentChildState);
			// The login notice shows over it once after a login (the login bonus clears the flag);
			// during the tutorial its end opens the notice instead.
			if (!Account.IsTutorial && !BackGroundFrame.checkViewNotice()) {
				BackGroundFrame.additive_state = new LLState_LoginNotice(null);
				BackGroundFrame.setViewNotice(true);
			}
		});
	}

	public override ILocationLoaderOnState[] subStateArray()
	{
		return states;
	}

	/// <summary>
	/// Shows the lobby screen t, or the screen whose sub-states hold t, and hides the others. A
	/// screen not loaded yet is loaded and shows itself once ready; a parent not loaded yet is left
	/// to APEvent_Lobby_ChildBase.changeState, which opens it first.
	/// </summary>
	public override void changeSubState(Type t)
	{
		currentChildState = t;
		var frame = LocationEntityBase<BackGroundFrame>.getInstance();
		foreach(var state in states){
			bool inside = frame.getAdditionStateInstance(state.GetType()) != null;
			if(state.GetType() == t){
				if(inside){
					state.callActive();
				}else{
					BackGroundFrame.additive_state = state;
				}
			}else if(state.subStateArray().Any(c => c.GetType() == t)){
				if(inside && !state.isActive()){
					state.callActive();
				}
			}else if(inside && state.isActive()){
				state.callNonActive();
			}
		}
	}

	/// <summary>
	/// True once the Lobby location and every lobby screen added to the frame have finished
	/// loading, and no added screen is still waiting to be loaded.
	/// </summary>
	public static bool isProgressFinishAll()
	{
		var frame = LocationEntityBase<BackGroundFrame>.getInstance();
		if(frame == null) return false;
		var lobby = frame.getStateInstance<LLState_Lobby>();
		if(lobby == null || lobby.location_hundler == null || !lobby.location_hundler.isProgressFinish) return false;
		if(BackGroundFrame.additive_state_list.Count > 0) return false;
		return frame.additive_state_collect.All(c => c.location_hundler == null || c.location_hundler.isProgressFinish);
	}

	/// <summary>
	/// The lobby itself has no back action: Lobby_Home and each screen's state handle the key.
	/// </summary>
	public override void OnBackButton()
	{
	}
}
