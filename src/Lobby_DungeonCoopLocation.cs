/*
 * Dungeon coop lobby screen. After the base post-action it hooks repositionNow onto OnLoaded. It
 * also lazily builds and caches a load-stream collection, bound to the gameObject of
 * getInstance(), that lists no loaders.
 */
using System;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class Lobby_DungeonCoop : Lobby_Basic<Lobby_DungeonCoop> {
	public override void AutoComponentPostAction()
	{
		base.AutoComponentPostAction();
		
		// The handler is added with +=, so each run of AutoComponentPostAction adds one more
		// subscription.
		this.OnLoaded += delegate {
			this.repositionNow();
		};
	}
	object _collection;
	protected override ILoadStreamUserCollection<Lobby_DungeonCoop> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_DungeonCoop>;
	}
	object collection
	{
		get{
			if ( this._collection == null ) {
				this._collection = new LSUser_Lobby_DungeonCoop<Lobby_DungeonCoop> {
					gameObject = getInstance().gameObject,
				};
			}
			return this._collection;
		}
	}
}

public class LSUser_Lobby_DungeonCoop<T>:ILoadStreamUserCollection<T> {
	public override System.Type[] List()
	{
		return new System.Type[] {
		};
	}
}
