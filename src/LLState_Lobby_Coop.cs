/*
 * Coop lobby state that owns four sub-states. changeLobbyState activates the requested sub-state
 * and hides the active ones. A sub-state the background frame has no instance for is set as the
 * frame's additive state. Leaving the check-start sub-state while it has a location also removes
 * it, asks the matching view to leave the room, and re-adds the cancel-matching loader.
 */
using UnityEngine;

public class LLState_Lobby_Coop : LLState_Lobby_Base<Lobby_Coop>
{

	private ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
			new LLState_Lobby_CoopMatching(),
			new LLState_Lobby_CoopMenu(),
			new LLState_Lobby_CoopSubMenu(),
			new LLState_Lobby_CoopCheckStart(),
		};

	public System.Type currentLobbyState{get;set;}
	
	public LLState_Lobby_Coop(bool startup_setactive = false) : base(startup_setactive){}

	public override ILocationLoaderOnState[] subStateArray(){
		return states;
	}

	public override void changeSubState(System.Type t){
		changeLobbyState(t);
	}

	public void changeLobbyState(System.Type t){
		// Stays null when t matches none of the sub-states.
		currentLobbyState = null;
		foreach(var state in states){
			if( LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( state.GetType() ) == null && state.GetType() == t ){
				BackGroundFrame.additive_state = state;
			}
			if( state.GetType() == t ){
				currentLobbyState = t;
				state.callActive();
			}else{

				if(state.GetType() == typeof(LLState_Lobby_CoopCheckStart)){
					if(state.location_instance != null){
						LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
						if(SystemBase<WSMatchingView>.Instance != null){
							SystemBase<WSMatchingView>.Instance.requestRoomOut();
						}
						// Any existing loader is destroyed before a fresh one is added, so the
						// cancel request runs from a newly added component.
						var load = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_CoopCancelMatching>();
						if(load != null){
							UnityEngine.Object.Destroy(load);
						}
						Debug.Log("call CancelMatching ***************************");
						LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_CoopCancelMatching>();

					}
				}else
				if(state.isActive()){
					state.callNonActive();
				}
			}
		}
	}

	public override void callActive(){
		onBackKey = false;
		base.callActive();

	}

	/// <summary>
	/// The flag is raised only while active; callActive clears it.
	/// </summary>
	public override void OnBackButton(){
		if(isActive()){
			onBackKey = true;
		}
	}
}
