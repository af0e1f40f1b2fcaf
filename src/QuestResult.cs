/*
 * Location whose load list holds only the tutorial speech loader.
 */
using UnityEngine;

public class QuestResult : LocationDefault<QuestResult>
{
	#region LoadStreamUserColection
		private object _collection = null;
		protected override ILoadStreamUserCollection<QuestResult> getLSUserCollectionClass()
		{ 
			return (ILoadStreamUserCollection<QuestResult>)collection;
		}		
		private	object	collection { get { 
			// The collection is cached on first access. It gets the singleton's GameObject if an
			// instance exists, otherwise none, and later calls return that same collection.
			if(LocationEntityBase<QuestResult>.getInstance() == null){
				Debug.Log("QuestResult.getInstance() is NULL ----------------------------------------------------");
				if(_collection == null) {
					_collection	= new LSUser_QuestResult<QuestResult>();
				}
			} else {
				if(_collection == null) {
					_collection	= new LSUser_QuestResult<QuestResult>(){ gameObject = LocationEntityBase<QuestResult>.getInstance().gameObject};
				}
			}
			return _collection;
		}}
	#endregion
	
	//	リストのロードストリームをビルドするメソッドは
	//	必ず AutoComponentAwakeByAnyReason が呼ばれる前に
	//	一度呼んでおくようにする
}
public class LSUser_QuestResult<T> : ILoadStreamUserCollection<T>
{
	public override System.Type[] List()
	{
		return new System.Type[]{
			typeof(LoadJsons_TutorialSpeech)
		};
	}
}
