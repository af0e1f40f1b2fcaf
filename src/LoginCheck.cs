/*
 * Sets up the login-check location. AutoComponentName returns null and setMessageTable does
 * nothing. Before the automatic component step, it shows an information message looked up from the
 * background frame's transform. Its stream user collection is built on first use and lists
 * LoadJsons_LoginCheckparams as its only loader type.
 */
using System.Collections.Generic;

public class LoginCheck : LocationDefault<LoginCheck> {
	private object _collection = null;
	public override string AutoComponentName (){return null;}
	
	public override void setMessageTable(){
		return;
	}
	
	public override	void AutoComponentPreAction(){
		base.AutoComponentPreAction();
		InformationController.setActive (Messages.get (LocationEntityBase<BackGroundFrame>.getInstance().transform));
	}
	
	protected override ILoadStreamUserCollection<LoginCheck> getLSUserCollectionClass(){
		return collection as ILoadStreamUserCollection<LoginCheck>;
	}
	
	
	/// <summary>
	/// Created on the first get, bound to this gameObject and cached. Later gets return the same
	/// instance.
	/// </summary>
	private object collection{
		get {
			if (_collection == null)
				_collection = new LSUser_LoginCheck<LoginCheck>{
					gameObject = this.gameObject
				};
			return _collection;
		}
	}
}

public class LSUser_LoginCheck<T> : ILoadStreamUserCollection<T> {

	public override System.Type[] List() {
		return new System.Type[]{
			typeof(LoadJsons_LoginCheckparams)
		};
	}
}
