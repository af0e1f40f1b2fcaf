/*
 * Supplies the dungeon team-select screen's load-stream collection. It is created lazily, cached,
 * bound to the gameObject of getInstance(), and lists no loaders.
 */
using LitJson;
using UnityEngine;

public class Lobby_DungeonTeamselect : Lobby_Basic<Lobby_DungeonTeamselect> {
	object _collection;
	protected override ILoadStreamUserCollection<Lobby_DungeonTeamselect> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_DungeonTeamselect>;
	}
	object collection
	{
		get{
			// The null check makes only the first access create the collection; later calls reuse
			// it.
			if ( this._collection == null ) {
				this._collection = new LSUser_Lobby_DungeonTeamselect<Lobby_DungeonTeamselect> {
					gameObject = getInstance().gameObject,
				};
			}
			return this._collection;
		}
	}
}

public class LSUser_Lobby_DungeonTeamselect<T>:ILoadStreamUserCollection<T> {
	public override System.Type[] List()
	{
		return new System.Type[] {
		};
	}
}
