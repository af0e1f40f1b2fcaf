/*
 * Other-menu lobby screen that lazily caches a LSUser_LobbyOther collection bound to the
 * gameObject of getInstance(). On each enable it sets every child UIScrollBar back to 0.
 */
using UnityEngine;

public class Lobby_Other : Lobby_Basic<Lobby_Other> {
	object _collection;
	protected override ILoadStreamUserCollection<Lobby_Other> getLSUserCollectionClass()
	{
		return this.collection as ILoadStreamUserCollection<Lobby_Other>;
	}
	object collection
	{
		get{
			if ( this._collection == null ) {
				this._collection = new LSUser_LobbyOther<Lobby_Other> {
					gameObject = getInstance().gameObject,
				};
			}
			return this._collection;
		}
	}
	void Update() {
	}
	/// <summary>
	/// メニューに再び入った際に、スクロールを0に戻すように
	/// </summary>
	void OnEnable() {
		// GetComponentsInChildren includes this object's own components and skips inactive
		// children by default.
		foreach( var v in this.transform.GetComponentsInChildren<UIScrollBar>() ) {
			v.value = 0f;
		}
	}
}
