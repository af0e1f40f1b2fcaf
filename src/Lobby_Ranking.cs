/// <summary>
/// Ranking lobby screen that supplies its load-stream user collection. The collection is built
/// lazily on first access, bound to this GameObject, and reused afterwards.
/// </summary>
public class Lobby_Ranking : Lobby_Basic<Lobby_Ranking> {
	private object _collection;
	
	protected override ILoadStreamUserCollection<Lobby_Ranking> getLSUserCollectionClass(){
		return collection as ILoadStreamUserCollection<Lobby_Ranking>;
	}

	private object collection{
		get{
			if(_collection == null){
				_collection = new LSUser_Lobby_Ranking<Lobby_Ranking>(){ gameObject =  gameObject };
			}
			return _collection;
		}
	}
}
