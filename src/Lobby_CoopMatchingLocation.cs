/*
 * Supplies the coop matching screen's load-stream collection, created lazily, cached, and bound to
 * the gameObject of getInstance(). It lists the coop quest list and quest sub-list JSON loaders.
 */
using System;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class Lobby_CoopMatching : Lobby_Basic<Lobby_CoopMatching> {
	object _collection;
	protected override ILoadStreamUserCollection<Lobby_CoopMatching> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_CoopMatching>;
	}
	object collection
	{
		get{
			if ( this._collection == null ) {
				this._collection = new LSUser_Lobby_CoopMatching<Lobby_CoopMatching> {
					gameObject = getInstance().gameObject,
				};
			}
			return this._collection;
		}
	}
}

public class LSUser_Lobby_CoopMatching<T>:ILoadStreamUserCollection<T> {
	public override System.Type[] List()
	{
		// Two loader types are listed, LoadJsons_CoopQuestList first and
		// LoadJsons_CoopQuestListSub second.
		return new [] {
			typeof( LoadJsons_CoopQuestList ),
			typeof( LoadJsons_CoopQuestListSub ),
		};
	}
}
