/*
 * Shared state for lobby screens whose location entity is T. Execute marks a per-instance loading
 * key busy. The constructor's callbacks queue two waits on the location's progress: one clears
 * that key, the other shows or hides the screen depending on whether this state or one of its
 * sub-states is the lobby's current child. callActive shows the main panel and updates the footer
 * toggle. callNonActive waits for the panel to finish hiding before running the base deactivation.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class LLState_Lobby_Base<T> : LLState_Base<T> where T : LocationEntityBase<T>
{

	public bool onBackKey = false;

	/// <summary>
	/// Registers only the loading-clear callback, so this state never becomes the current child and
	/// never queues callActive or callNonActive.
	/// </summary>
	public LLState_Lobby_Base(object e){
		this.callback += getDefaultCallback();
	}

	private System.Action getDefaultCallback(){
		return	() =>{
			QueboxCollection.createQueboxAndAddQue("LLState.callback." + loadingkey , () => ((ILocationEntity)location_hundler).isProgressFinish , () => LoadBase.isLoading( false ,loadingkey ));
		};
	}

	public LLState_Lobby_Base(bool startup_setactive = false){
		// Makes isCurrentChildState true for this type, so the queued startAction later calls
		// callActive.
		if(startup_setactive) LLState_Base<Lobby>.currentChildState = this.GetType();
		this.callback += getDefaultCallback();
		this.callback += () => 
		{
			startAction( () => 
			{
				// A screen loaded on demand shows itself when the lobby is still moving to it.
				if(startup_setactive || isCurrentChildState()){
					callActive();
				}else{
					callNonActive();
				}
			});
		};
	}

	private bool isCurrentChildState(){
		var t = LLState_Base<Lobby>.currentChildState;
		// A state also counts as current when the lobby's current child type is one of its own
		// sub-state types.
		return t == GetType() || System.Array.Exists(subStateArray(), c => c.GetType() == t);
	}

	public override void Close(){
		LoadBase.isLoading(false,loadingkey);
		base.Close();
	}

	/// <summary>
	/// Built from the instance hash so each instance gets its own key: Execute sets it, and the
	/// default callback and Close clear it.
	/// </summary>
	private string loadingkey{
		get{ return GetHashCode().ToString() + "@contructer"; }
	}

	public override void Execute(){
		LoadBase.isLoading(true,loadingkey);
		base.Execute();
	}

	/// <summary>
	/// The counter is captured by the closure, so it persists across evaluations of the condition
	/// within this one queue entry.
	/// </summary>
	public void startAction(System.Action callback){
		int counter 	= 0;
		int countok		= 10;
		var target = location_instance.GetComponent( typeof(T).ToString() ) as ILocationEntity;
		System.Func<bool> _callOnce = () =>
		{
			if(target.isProgressFinish){
				// The callback waits past finish: with countok 10, evaluations at counter 0
				// through 10 return false, and the twelfth evaluation after finish (counter 11)
				// returns true.
				return (counter++) > countok;
			}else{
				return false;
			}
		};
		QueboxCollection.createQueboxAndAddQue(
			GetHashCode().ToString() , 
			_callOnce ,
			callback
		);
	}

	public static void createProgressListQue(Transform from , System.Action e){
		var lt = from.gameObject.getLocation();
		createProgressListQue(lt,e);
	}

	public static void createProgressListQue(ILocationEntity location , System.Action e){

		// The tag depends only on T, so every call for the same location type uses the same tag.
		string tag 		  	= typeof(T).GetHashCode().ToString();
		System.Func<QueEntityStocker,bool> callOnce = (QueEntityStocker q) =>
		{
			// A null location never reports finished, so its queued action does not run.
			if(location != null){
				return location.isProgressFinish;
			}else{
				return false;
			}
		};

		var quebox = QueboxCollection.createQuebox(  tag, callOnce );

		quebox.Add((new QueEntity_Default( e )));
	}

	

	private LobbyMainPanelController panel{
		get
		{ 
			var panel = LobbyMainPanelController.getInstance<T>();
			// Returns null while the panel's root object is inactive, so callers skip toggling a
			// hidden panel.
			return panel != null && panel.transform.getRootTransform().gameObject.activeSelf ? panel : null;
		}
	}

	private int lastque = 0;

	public override void callActive(){
		base.callActive();
		if(panel != null){
			panel.setActive(true);
		}

		if(lastque != 0){
			QueboxCollection.Que.Remove(lastque);
		}
		lastque = 0;

		UIToggleChanger.ChangeLobbyFooterToggle( LLState_Base<Lobby>.currentChildState.ToString() );
	}

	public override void callNonActive(){


		// Passed to setActive as the end action, so base deactivation happens only after the panel
		// finishes hiding.
		System.Action end_action = () =>
		{
			base.callNonActive();
		};

		if(panel != null){
			if(panel != null){
				panel.setActive(false,end_action);
			}
		}else{
			end_action();
		}

		
	}

	
}
