/*
 * Gasha lobby state with no sub-states, which tidies up the gacha result screen when it is hidden.
 */
using UnityEngine;

public class LLState_Lobby_Gasha : LLState_Lobby_Base<Lobby_Gasha>
{

	public LLState_Lobby_Gasha(bool startup_setactive = false) : base(startup_setactive){}

	public override ILocationLoaderOnState[] subStateArray(){
		return new ILocationLoaderOnState[]{};
	}

	public override void changeSubState(System.Type t){

	}

	public override void callActive(){
		base.callActive();
		onBackKey = false;
	}

	public override void callNonActive(){
		// The result addition is removed unless it is the frame's current additive state.
		if(BackGroundFrame.additive_state == null || 
			BackGroundFrame.additive_state.GetType() != typeof(LLState_Lobby_GachaResult)){
			var result = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_GachaResult>();
			if(result != null){
				result.RemoveLocation();
			}
		}
		base.callNonActive();
	}

	public override void OnBackButton(){
		// Unlike Coop, sets the flag even while inactive.
		onBackKey = true;
	}
}
