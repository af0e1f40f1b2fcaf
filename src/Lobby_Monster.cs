/*
 * Lazily creates and caches a LSUser_LobbyMonster collection bound to the gameObject of
 * getInstance(). That collection is returned as the monster lobby's load-stream collection.
 */
using System;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class Lobby_Monster : Lobby_Basic<Lobby_Monster> {
	object _collection;
	protected override ILoadStreamUserCollection<Lobby_Monster> getLSUserCollectionClass()
	{
		// The as cast yields null instead of throwing if the cached object is not that collection
		// type.
		return this.collection as ILoadStreamUserCollection<Lobby_Monster>;
	}
	object collection
	{
		get{
			if ( this._collection == null ) {
				this._collection = new LSUser_LobbyMonster<Lobby_Monster> {
					gameObject = getInstance().gameObject,
				};
			}
			return this._collection;
		}
	}
}
