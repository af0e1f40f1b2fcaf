using UnityEngine;

public abstract class IActionsOfVALVORIA{
	public ILoadPrefabsDecorator VALVORIA;

	public
	abstract void PreAction () ;
	
	public
	abstract void PostAction () ;

	public
	abstract void OnLoad () ;

	public
	abstract void setLLState ();

	public void setVALVORIA( ILoadPrefabsDecorator c ){
		VALVORIA = c;
	}

	/// <summary>
	/// Shallow copy: the clone shares the same VALVORIA reference until setVALVORIA is called on it.
	/// </summary>
	public IActionsOfVALVORIA clone () {
		return MemberwiseClone () as IActionsOfVALVORIA;
	}
}
