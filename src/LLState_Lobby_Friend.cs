/*
 * Friend lobby state with three sub-states; changeLobbyState shows the requested one and removes
 * or hides the rest.
 */
using UnityEngine;

public class LLState_Lobby_Friend : LLState_Lobby_Base<Lobby_Friend>
{

	private ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
			new LLState_Lobby_FriendList(),
			new LLState_Lobby_FriendNotice(),
			new LLState_Lobby_FriendSearch()
		};

	public System.Type currentLobbyState{get;set;}
	
	public LLState_Lobby_Friend(bool startup_setactive = false) : base(startup_setactive){}

	public override ILocationLoaderOnState[] subStateArray(){
		return states;
	}

	public override void changeSubState(System.Type t){
		changeLobbyState(t);
	}

	public void changeLobbyState(System.Type t){

		foreach(var state in states){
			
			// A sub-state with no frame instance is touched only when requested: it becomes the
			// additive state and is activated.
			if( LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance( state.GetType() ) == null ){
				if( state.GetType() == t ){
					currentLobbyState = t;
					BackGroundFrame.additive_state = state;
					state.callActive();
				}
			}else
			if( state.GetType() == t ){
				currentLobbyState = t;
				state.callActive();
			}else if(!state.isActive()){
				LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
			}else{
				state.callNonActive();
			}
		}
	}
}
