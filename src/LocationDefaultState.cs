/*
 * Defines the state interface a location loader drives, and a generic base state. On Execute, the
 * base state loads the location for T, keeps its handler and GameObject, and registers itself as
 * that location's state. Activation calls toggle the kept GameObject and do nothing before Execute
 * has set it. Close clears the location through LocationEntityBase<T>.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/** 
 * @see LocationLoaderHandler
 * */
public abstract class ILocationLoaderOnState
{
	public ILocationEntity location_hundler{get;set;}
	public GameObject location_instance{get;set;}

	public abstract void Execute();
	public abstract void Close();

	/** 
	 * ここからはロケーション情報
	 * @see LocationEntityBase
	 * */
	public abstract void callActive();
	public abstract void callNonActive();
	public abstract bool isActive();
	public abstract void OnBackButton();
	public abstract ILocationLoaderOnState[] subStateArray();
	public abstract void changeSubState(Type t);
}

public abstract class LLState_Base<T>
	: ILocationLoaderOnStateCallable
		where T : LocationEntityBase<T>
{
	/// <summary>
	/// Static, so one value is shared by every state instance with the same T.
	/// </summary>
	public static Type currentChildState {get;protected set;}
	public Type parentState {get;protected set;}
	public List<Type> childStates {get;protected set;}

	public override void Close()
	{
		LocationEntityBase<T>.ClearLocation();
	}
	public override void Execute()
	{
		// The loaded handler must be a Component or the next line throws; callback is null unless
		// a subclass set it before Execute.
		this.location_hundler  = LocationEntityBase<T>.LoadLocation(callback) as ILocationEntity;
		this.location_instance = (this.location_hundler as Component).gameObject;
		LocationEntityBase<T>.getInstance().state = this;
	}
	protected Action callback {get;set;}



	/** 
	 * ここからはロケーション情報
	 * @see LocationEntityBase
	 * */
	public override void callActive()
	{
		if(this.location_instance == null)
		{
			return;
		}
		this.location_instance.SetActive(true);
	}
	public override void callNonActive()
	{
		if(this.location_instance == null)
		{
			return;
		}
		this.location_instance.SetActive(false);
	}
	public override bool isActive()
	{
		if(this.location_instance == null)
		{
			return false;
		}
		// activeSelf is the object's own flag, so this can be true while a parent object is
		// inactive.
		return this.location_instance.activeSelf;
	}
	/// <summary>
	/// A plain state has no sub-states; the lobby states override these.
	/// </summary>
	public override ILocationLoaderOnState[] subStateArray()
	{
		return new ILocationLoaderOnState[]{};
	}
	public override void changeSubState(Type t)
	{
	}
	public override void OnBackButton()
	{
		Debug.Log("on back button");
		Debug.LogWarning("NotImplementedException at {0}",typeof(T));
	}
}
