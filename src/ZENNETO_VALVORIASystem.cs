/*
 * Extends the default post-processing with two variants. VALVORIAProgress hands the loaded
 * object's UILabel to BackGroundFrame as its progress view. VALVORIASystem keeps the parent across
 * scene loads, adds MasterInputManager and disables the camera, then queues its re-enabling for
 * when BackGroundFrame reports progress finished.
 */
using UnityEngine;

public class VALVORIAProgress
	:VALVORIADefault
{
	public
	override void PostAction ()
	{
		base.PostAction ();
		LocationEntityBase<BackGroundFrame>.getInstance ().
		progress_view_object = newpref.GetComponentInChildren<UILabel>();
	}
}

public class VALVORIASystem
	:VALVORIADefault
{
	public
	override void PostAction ()
	{
		base.PostAction ();
		Debug.Log("DontDestroyOnLoad : {0}",parent_transform.gameObject);
		GameObject.DontDestroyOnLoad (parent_transform.gameObject);
		newpref.GetComponentInChildren<Camera>().enabled = false;
		newpref.AddComponent<MasterInputManager>();
		System.Action act = delegate { newpref.GetComponentInChildren<Camera> ().enabled = true; };
		System.Func<bool> bol = () => {
			return parent_transform.GetComponent<BackGroundFrame>().isProgressFinish;
	    };
		string que = this.GetHashCode ().ToString () + Time.time.ToString ();
		QueboxCollection.createQueboxAndAddQue (que, bol, act);
    }
}
