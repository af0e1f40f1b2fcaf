/*
 * Tutorial location whose load collection lists the banner list and tutorial speech JSON loaders.
 * getLSUserCollectionClass casts the lazily built collection to the base collection type.
 */
using UnityEngine;
using System.Collections.Generic;


public class Tutorial : LocationDefault<Tutorial>
{
	private object _collection;
	protected override ILoadStreamUserCollection<Tutorial> getLSUserCollectionClass() { return this.collection as ILoadStreamUserCollection<Tutorial>; }
	/// <summary>
	/// Built once and cached. If the Tutorial instance exists on first access, its gameObject is
	/// attached; otherwise the cached collection keeps no gameObject on later reads.
	/// </summary>
	private object collection {
		get {
			if(Tutorial.getInstance() == null){ Debug.Log("Tutorial.getInstance() is NULL ----------------------------------------------------");
				if(_collection == null){ _collection = new LSUser_Tutorial<Tutorial>(); }
			}else{
				if(_collection == null){ _collection = new LSUser_Tutorial<Tutorial>(){gameObject = Tutorial.getInstance().gameObject}; }
			}
			return _collection;
		}
	}
}

public class LSUser_Tutorial<T> : ILoadStreamUserCollection<T>
{
	public override System.Type[] List()
	{
		return new System.Type[]{
			typeof(LoadJsons_BannerList),
			typeof(LoadJsons_TutorialSpeech)
		};
	}
}
