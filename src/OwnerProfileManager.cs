/*
 * Lobby manager that loads tutorial master data and the owner profile, and can reload the profile
 * on demand. Its load list is the tutorial loader followed by ReloadList. Reload therefore reruns
 * only the profile loader, by replacing that loader component on the collection's GameObject.
 * MonsterJoin groups the master, owned and library records of one monster. The component name is
 * null and the message table is left empty.
 */
using UnityEngine;
using System.Linq;
public class MonsterJoin{
	public MstMonster			mst{get;set;}
	public TrnMonster			trn{get;set;}
	public TrnMonsterLibrary	lib{get;set;}
	public MonsterJoin(){}
}
public class OwnerProfileManager : Lobby_Basic<OwnerProfileManager>
{
	#region LoadStreamUserColection
		private object _collection = null;
		public override string AutoComponentName(){return null;}	//	通信レイヤーでの名前と被らないように破棄
		public override void setMessageTable()
		{
			//	使用しない
		}
		protected override ILoadStreamUserCollection<OwnerProfileManager> getLSUserCollectionClass()
		{ 
			return (ILoadStreamUserCollection<OwnerProfileManager>)collection;
		}		
		private	object	collection { get { 
			if (_collection == null) { _collection	= new LSUser_OwnerProfileManager<OwnerProfileManager>(){ gameObject = this.gameObject}; } 
			return _collection; 
		}}
		private void _Reload(){
			Debug.LogWarning("call OwnerProfileManager.Reload...");
			LSUser_OwnerProfileManager<OwnerProfileManager>	c_col	= (LSUser_OwnerProfileManager<OwnerProfileManager>)collection;
			// For each reloadable loader type, any existing component is destroyed and a new one
			// is added.
			foreach(System.Type comp in c_col.ReloadList()){
				var	l_cmpnt	=	c_col.gameObject.GetComponent(comp);
				if(l_cmpnt!=null)
					GameObject.Destroy(l_cmpnt);
				// Runs even when no component was found, so the first Reload simply adds the
				// loader.
				c_col.gameObject.AddComponent(comp);
			}
		}
	public static void Reload(){
		OwnerProfileManager.getInstance()._Reload();
	}
	#endregion
}

public class LSUser_OwnerProfileManager<T> : ILoadStreamUserCollection<T>
{
	public override System.Type[] List()
	{
		return new System.Type[]{
			typeof(LoadJsons_MstTutorial)
		}.Concat(ReloadList()).ToArray();
	}
	public System.Type[] ReloadList()
	{
		return new System.Type[]{
			typeof(LoadJsons_OwnerProfile)
		};
	}
}
