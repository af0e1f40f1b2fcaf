/*
 * Mission list screen that lazily creates and caches a load-stream collection bound to the
 * gameObject of getInstance(). The collection lists a single loader, LoadJsons_MissionDetail.
 */
using System;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class Lobby_MissionList : Lobby_Basic<Lobby_MissionList> {
	object _collection;
	protected override ILoadStreamUserCollection<Lobby_MissionList> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_MissionList>;
	}
	object collection
	{
		get{
			// Created once on first access; every later call returns the cached instance.
			if ( this._collection == null ) {
				this._collection = new LSUser_LobbyMission<Lobby_MissionList> {
					gameObject = getInstance().gameObject,
				};
			}
			return this._collection;
		}
	}
}

public class LSUser_LobbyMission<T>:ILoadStreamUserCollection<T> {
	public override System.Type[] List()
	{
		return new [] {
			typeof(LoadJsons_MissionDetail),
		};
	}
}
