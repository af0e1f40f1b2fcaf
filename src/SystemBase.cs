/*
 * Generic base whose constructor stores the newest instance, cast to T, in the static Instance.
 */
using UnityEngine;

public class SystemBase<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;
	public static T Instance {
		get {
			return instance;
		}	
	}

	public SystemBase(){
		instance = this as T;
		Debug.Log ("SystemBase Awake : instance {0} / this {1}" ,  instance , this);
	}
	
}
