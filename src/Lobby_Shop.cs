using UnityEngine;

/// <summary>
/// Shop lobby screen with a lazily built load collection.
/// </summary>
public class Lobby_Shop : Lobby_Basic<Lobby_Shop> {
	object _collection;
	protected override ILoadStreamUserCollection<Lobby_Shop> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_Shop>;
	}
	/// <summary>
	/// Built once and cached, bound to this screen's singleton game object.
	/// </summary>
	object collection
	{
		get{
			if ( this._collection == null ) {
				this._collection = new LSUser_LobbyShop<Lobby_Shop> {
					gameObject = getInstance().gameObject,
				};
			}
			return this._collection;
		}
	}
	void Update() {
	}
}
