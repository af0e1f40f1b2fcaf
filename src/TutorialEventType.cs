/*
 * Tutorial battle UI location whose load collection lists only the tutorial speech JSON loader,
 * exposed through getLSUserCollectionClass.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialBattleUI : LocationDefault<TutorialBattleUI>
{
	private object _collection;
	protected override ILoadStreamUserCollection<TutorialBattleUI> getLSUserCollectionClass() { return this.collection as ILoadStreamUserCollection<TutorialBattleUI>; }
	/// <summary>
	/// Built once and cached. The gameObject is set only if a TutorialBattleUI instance exists at
	/// first access, and later reads return that same object unchanged.
	/// </summary>
	private object collection {
		get {
			if(TutorialBattleUI.getInstance() == null){ Debug.Log("TutorialBattleUI.getInstance() is NULL ----------------------------------------------------");
				if(_collection == null){ _collection = new LSUser_TutorialBattleUI<TutorialBattleUI>(); }
			}else{
				if(_collection == null){ _collection = new LSUser_TutorialBattleUI<TutorialBattleUI>(){gameObject = TutorialBattleUI.getInstance().gameObject}; }
			}
			return _collection;
		}
	}
}


public class LSUser_TutorialBattleUI<T> : ILoadStreamUserCollection<T>
{
	public override System.Type[] List()
	{
		return new System.Type[]{
			typeof(LoadJsons_TutorialSpeech)
		};
	}
}
