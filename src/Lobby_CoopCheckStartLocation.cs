/*
 * Supplies the coop start-check screen's load-stream collection, created lazily and bound to the
 * gameObject of getInstance().
 */
using System;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class Lobby_CoopCheckStart : Lobby_Basic<Lobby_CoopCheckStart> {
	object _collection;
	protected override ILoadStreamUserCollection<Lobby_CoopCheckStart> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_CoopCheckStart>;
	}
	object collection
	{
		get{
			// Only the first access creates the collection; every later call returns the same
			// cached object.
			if ( this._collection == null ) {
				this._collection = new LSUser_Lobby_CoopCheckStart<Lobby_CoopCheckStart> {
					gameObject = getInstance().gameObject,
				};
			}
			return this._collection;
		}
	}
}

public class LSUser_Lobby_CoopCheckStart<T>:ILoadStreamUserCollection<T> {
	public override System.Type[] List()
	{
		// The array is empty, so this screen names no loader types to stream.
		return new System.Type[] {
		};
	}
}
