/*
 * Keeps the loading indicator up from construction until EventPage01 has loaded or the state
 * closes. Leaving runs the given action, or else removes this state from the background frame.
 */
using UnityEngine;
using System;

public class LLState_EventPage01 : LLState_Base<EventPage01>
{
	System.Action m_callback;
	public LLState_EventPage01 (Action action = null) {
		LoadBase.isLoading (true,ToString());
		if (action != null) {
			m_callback = action;
		}
	}
	public override void Close() {
		LoadBase.isLoading (false,ToString ());
		base.Close();
	}
	public override void Execute () {
		// Assigning OnLoaded replaces any handler already there. With no location, the indicator
		// drops at once.
		callback += () => {
			if (LocationEntityBase<EventPage01>.getInstance() != null) {
				LocationEntityBase<EventPage01>.getInstance().OnLoaded = () => {
					LoadBase.isLoading (false,ToString());
				};
			}
			else{
				LoadBase.isLoading (false,ToString());
			}
		};
		base.Execute();
	}
	public override void callNonActive() {
		base.callNonActive();
		if (m_callback != null) {
			m_callback();
		}else {
			LocationEntityBase<BackGroundFrame>.RemoveLocation (this);
		}
	}
	public override void OnBackButton() {
		// The back key leaves through the queue, not directly.
		QueboxCollection.Que.Add(
		new QueEntity_Default (() => {
			callNonActive();
		})
			);
	}
}
