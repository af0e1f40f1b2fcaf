using System;
using UnityEngine;

/// <summary>
/// The treasure kinds of the quest scene, Json/LoadJsons_TreasureParamSetting.txt.
/// </summary>
public class LoadJsons_TreasureParamSetting : ILoadJsonUserDefault<TreasureParamSetting>
{
	/// <summary>The row of that kind, or null when there is none (no treasure, or an unknown kind).</summary>
	public static TreasureParamSetting Get( string index )
	{
		if( string.IsNullOrEmpty( index ) ) { return null; }
		try
		{
			return ILoadJsonUserDefault<TreasureParamSetting>.GetInstance().Get( index );
		}
		catch( Exception e )
		{
			Debug.LogWarning( "LoadJsons_TreasureParamSetting.Get : index {0}, Exception {1}", index, e );
			return null;
		}
	}
}
