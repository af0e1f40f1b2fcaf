/*
 * Defines a row type holding one integer, idxNumber, which defaults to zero, plus a loader and a
 * getter that add nothing to their generic bases.
 */
using System;

using UnityEngine;

public class LoadJsons_PairSupportIndexListsetting : ILoadJsonUserDefault<PairSupportIndexListsetting>
{
}

[Serializable]
public class PairSupportIndexListsetting : ISetting
{
	public PairSupportIndexListsetting(){}
	private int		mIdxNumber = 0;	public int idxNumber { get{ return mIdxNumber; }   set{ mIdxNumber = value; }   }	//0	評価名を含めたもの	
}

public class PairSupportIndexListsettingGetter : ISettingGetter<PairSupportIndexListsetting>
{
	
}
