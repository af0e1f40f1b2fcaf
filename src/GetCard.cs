/**
 * ガチャ時カード
 */

public class GetCard : LocationDefault<GetCard> {

	//ガチャで取得したモンスター
	public MstMonster mMonsterData = null;
	//新入りフラグ
	public bool mNewFlag = false;

	public System.Action mPushOK = null;
	
	/// <summary>
	/// Cached collection, null until the collection getter first builds it.
	/// </summary>
	private object _collection = null;

	protected override ILoadStreamUserCollection<GetCard> getLSUserCollectionClass(){
		return collection as ILoadStreamUserCollection<GetCard>;
	}

	/// <summary>
	/// Builds the collection once. If no GetCard instance exists at that moment, the collection is
	/// made without a gameObject. Because it is then cached, later gets return that unbound
	/// collection even after an instance exists.
	/// </summary>
	private object collection{
		get {
			if ( !LocationEntityBase<GetCard>.getInstance() ) {
				Debug.Log ( "GetCard.getInstance() is NULL ----------------------------------------------------" );
				if (_collection == null) _collection = new LSUser_GetCard<GetCard>();
			}else{
				if ( _collection == null )
					_collection = new LSUser_GetCard<GetCard>{
					gameObject = LocationEntityBase<GetCard>.getInstance().gameObject};
			}
			return _collection;
		}
	}
}
