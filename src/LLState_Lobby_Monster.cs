using UnityEngine;

/// <summary>
/// The Monster menu (Lobby_Monster) and its screens: card box, team, strengthening, limit break and
/// sale. A screen is loaded the first time it is chosen and is then shown and hidden.
/// </summary>
public class LLState_Lobby_Monster : LLState_Lobby_Base<Lobby_Monster>
{
	private ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_MonsterCardBox(),
		new LLState_Lobby_MonsterHensei(),
		new LLState_Lobby_MonsterKyouka(),
		new LLState_Lobby_MonsterShinka(),
		new LLState_Lobby_MonsterSale(),
	};

	public System.Type currentLobbyState{get;set;}

	public LLState_Lobby_Monster(bool startup_setactive = false) : base(startup_setactive){}

	public override ILocationLoaderOnState[] subStateArray(){
		return states;
	}

	public override void changeSubState(System.Type t){
		changeLobbyState(t);
	}

	/// <summary>
	/// Shows the screen t (loading it first when needed) and hides the other loaded screens; with t
	/// outside the menu every screen is hidden.
	/// </summary>
	public void changeLobbyState(System.Type t){
		currentLobbyState = null;
		var frame = LocationEntityBase<BackGroundFrame>.getInstance();
		foreach(var state in states){
			bool inside = frame.getAdditionStateInstance( state.GetType() ) != null;
			if( state.GetType() == t ){
				currentLobbyState = t;
				if( !inside ){
					BackGroundFrame.additive_state = state;
				}
				state.callActive();
			}else if( inside && state.isActive() ){
				state.callNonActive();
			}
		}
	}

	/// <summary>
	/// The menu's own back key is read by APEvent_Lobby_Monster; a screen of the menu takes it
	/// through its own state.
	/// </summary>
	public override void OnBackButton(){
	}
}
