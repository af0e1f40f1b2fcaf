/*
 * Switches the lobby's visible panel by state Type for the lobby event handlers. changeState
 * records the name and passes the type to LLState_Lobby and to the loaded child state that lists
 * it. If that child is not loaded yet, it switches to the child first and leaves the real switch
 * to the _toChangeState coroutine, which waits for progress and tweens before calling changeState
 * again. Subclasses override backState and backStateToHome to choose the back target.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Linq;


public class APEvent_Lobby_ChildBase : AttachPrefabEvent_Base
{

	/// <summary>
	/// Set to t.ToString() by changeState; handlers compare it with nameof of a state class to
	/// ignore taps on the current panel.
	/// </summary>
	public static string now_state;

	//////////////
	/// Action ///
	//////////////

	static Type _toChangeStateType;

	protected virtual Type backState() { SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel"); return typeof(LLState_Lobby);}

	static bool isInside(Type t)
	{
		return LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(t)!=null;
	}


	protected virtual Type backStateToHome() { SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel"); return typeof(LLState_Lobby_Home);}

	public static IEnumerator _toChangeState()
	{
		string hundlestring = "Lobby.changeState."+_toChangeStateType.ToString();
		LoadBase.isLoading (true , hundlestring);

		int startwait = 5;
		int endwait = 15;
		float attime = LobbyMainPanelController.tween_movetime[0];
		while(true){
			// startwait is decremented every frame, so the first six frames never pass. After
			// that, each frame with all progress finished subtracts deltaTime from attime. From
			// the frame where attime reaches zero, endwait counts those frames down, and the loop
			// breaks on the seventeenth. Frames where progress is unfinished advance neither
			// attime nor endwait.
			if (startwait-- < 0 && LLState_Lobby.isProgressFinishAll()) {
				if ((attime -= Time.deltaTime) <= 0f) {
					if (endwait-- < 0)
						break;
				}
			}
			yield return true;
		}

		Debug.Log("call changeSubState {0}",_toChangeStateType);

		changeState(_toChangeStateType);

		LoadBase.isLoading( false , hundlestring);
		yield break;
	}

	public static void changeState(Type t)
	{
		Debug.Log("change state >> {0}",t.ToString());
		now_state=t.ToString();

		APEvent_Lobby.InterPredicate=null;
		LLState_Lobby location = LocationEntityBase<BackGroundFrame>.getInstance().getStateInstance<LLState_Lobby>();

		location.changeSubState(t);
		foreach(ILocationLoaderOnState loader in location.subStateArray()) {
			// A loader whose own sub-states include t owns the target; when it is not loaded yet,
			// the switch goes to the loader first.
			if(loader.subStateArray().Where(c=>c.GetType()==t).Count()>0)
				if (isInside(loader.GetType()) == false)
				{
					changeState(loader.GetType());
					// Assigned after the recursive call, which may itself assign this field, so
					// the deferred switch targets t.
					_toChangeStateType=t;
					LocationEntityBase<Lobby>.getInstance().StopCoroutine(_toChangeState());
					LocationEntityBase<Lobby>.getInstance().StartCoroutine(_toChangeState());
					break;
				}
			if(isInside(loader.GetType()))
				loader.changeSubState(t);
		}

		//logic of after changestate event.
		if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>() != null)
		{
			LLState_Purchase finf = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>();

			finf.changeState(t);
		}
		
		if(t==typeof(LLState_Lobby_Dungeon))
			APEvent_Lobby_Dungeon.Event_Select_ChangeCategory();

		if (t == typeof (LLState_Lobby_Gasha))
		{
			var gachaResult = LocationEntityBase<BackGroundFrame>.getInstance()
				.getAdditionStateInstance<LLState_Lobby_GachaResult>();
			if (gachaResult != null)
				gachaResult.RemoveLocation();
			APEvent_Lobby_Gasha.Event_Select_Update();
		}
	}
	
	//---- No Change State !! ----

	// ロビー画面へ戻る: 専用
	protected void Event_Select_Back() {
		Debug.Log(this);
		Type back = backState();
		APEvent_Lobby_Home.callInformationWindow(back);
		changeState(back);

		APEvent_Lobby_OtherSerial.mserialmode=false;
	}
	
	// ホーム画面へ戻る: 簡易策: 汎用
	protected void Event_Select_BackToHome() {
		Debug.Log(this);
		Type back = backStateToHome();
		APEvent_Lobby_Home.callInformationWindow(back);
		changeState(back);
	}
}
