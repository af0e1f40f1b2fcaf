/*
 * Top ranking lobby state that owns three page states (reward, list and view) and switches among
 * them by type. changeLobbyState visits every page. If the requested page is not attached, it is
 * handed to the frame through additive_state and activated. Of the attached pages, the requested
 * one is activated, inactive ones are removed, and active ones get callNonActive. Pages that are
 * neither attached nor requested are left alone.
 */
using UnityEngine;
using System;

public class LLState_Lobby_Ranking : LLState_Lobby_ChildBase<Lobby_Ranking> {
	public bool requestList;

	public LLState_Lobby_Ranking (bool startup_setactive = false):base (startup_setactive)
	{
	}

	private ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_RankingReward (),
		new LLState_Lobby_RankingList(),
		new LLState_Lobby_RankingView(),
	};

	public System.Type currentLobbyState {
		get;
		set;
	}
	public override ILocationLoaderOnState[] subStateArray () {
		return states;
	}
	
	public override void changeSubState (Type t){
		changeLobbyState(t);		
	}

	public void changeLobbyState(Type t){
		foreach(ILocationLoaderOnState state in states){
			// For example, switching to the list while the reward page is shown: the reward page
			// is attached and active, so it gets callNonActive, which removes it. The list is
			// unattached and requested, so it is attached and activated. The view is skipped.
			if(LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(state.GetType()) == null){
				if(state.GetType() == t){
					currentLobbyState = t;
					BackGroundFrame.additive_state = state;
					state.callActive();
				}
			}else if(state.GetType() == t){
				currentLobbyState = t;
				state.callActive();
			}else if(!state.isActive()){
				LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
			}else{
				state.callNonActive();
			}
		}		
	}
	
	public override void callActive () {
		requestList = true;
		onBackKey = false;
		base.callActive ();
	}

	/// <summary>
	/// The top stays shown under its pages, so it takes the key only while none of them is shown.
	/// </summary>
	public override void OnBackButton() {
		if(!Array.Exists(states, c => c.isActive())){
			onBackKey = true;
		}
	}
}
