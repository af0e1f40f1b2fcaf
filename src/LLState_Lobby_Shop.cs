using UnityEngine;
using System;

/// <summary>
/// The shop top. Its item list and exchange list are opened from its menu as sub-screens and give
/// way when the shop top is chosen again.
/// </summary>
public class LLState_Lobby_Shop : LLState_Lobby_Base<Lobby_Shop>
{
	private ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_ShopItem(),
		new LLState_Lobby_ShopExchange(),
	};

	public LLState_Lobby_Shop(bool startup_setactive = false) : base(startup_setactive){}

	public override ILocationLoaderOnState[] subStateArray(){
		return states;
	}

	public override void changeSubState(Type t){
		var frame = LocationEntityBase<BackGroundFrame>.getInstance();
		foreach(var state in states){
			bool inside = frame.getAdditionStateInstance(state.GetType()) != null;
			if(state.GetType() == t){
				if(inside){
					state.callActive();
				}else{
					BackGroundFrame.additive_state = state;
				}
			}else if(inside && state.isActive()){
				state.callNonActive();
			}
		}
	}

	public override void callActive(){
		base.callActive();
		onBackKey = false;
	}

	public override void OnBackButton(){
		// The purchase screens over the shop take the back key themselves.
		if(isActive() && LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>() == null){
			onBackKey = true;
		}
	}
}
