/*
 * Repeats a callback while an NGUI button is held. OnPress records the pressed state and schedules
 * the next call one interval ahead. Update fires the action and reschedules whenever
 * realtimeSinceStartup passes that time. SetActionHoldPress supplies the action.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIButton))]
public class NGUIHoldPressBtn : MonoBehaviour
	{
		[SerializeField]
	float		_IntervalAction	= 0.2f;
		[SerializeField]
	bool		_CallActionFirstPress	= false;

		float		_NextTime;
	
		Action		_ActionHoldPress;

		bool		_Pressed;

	public bool Pressed
		{
		get
			{
			return this._Pressed;
			}
		}
	
//	-----------------------------------------------------------
	
	#region MonoBehaviour functions
	
	void Update()
		{
		if (this._Pressed && _NextTime < Time.realtimeSinceStartup)
			{
			// Real time keeps repeats going even when Time.timeScale is 0.
			this._NextTime = Time.realtimeSinceStartup + this._IntervalAction;
			
			if (this._ActionHoldPress != null)
				{
				this._ActionHoldPress();
				}
			}
		}
	
	#endregion
	
//	-----------------------------------------------------------
	
	#region NGUI EventHandlers

	void OnPress(bool pressed)
		{
		this._Pressed = pressed;
		// Because this also runs on release, each new press waits a full interval before its first
		// repeat, unless _CallActionFirstPress fires one immediately.
		this._NextTime = Time.realtimeSinceStartup + this._IntervalAction;
		
		if (pressed && this._CallActionFirstPress && this._ActionHoldPress != null)
			{
			this._ActionHoldPress();
			}
		}
	
	#endregion

//	-----------------------------------------------------------
	
	public void SetActionHoldPress(Action action)
		{
		this._ActionHoldPress = action;
		}
	
//	---------------------------------------	end of public functions
}
