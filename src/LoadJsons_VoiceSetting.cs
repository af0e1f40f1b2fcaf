using System;
using UnityEngine;

/// <summary>
/// The battle voices of each character type, Json/LoadJsons_VoiceSetting.txt.
/// </summary>
public class LoadJsons_VoiceSetting : ILoadJsonUserDefault<VoiceSetting>
{
	/// <summary>The voices of that character type, or null (logged) when there are none.</summary>
	public static VoiceSetting Get( string chrType )
	{
		try
		{
			return ILoadJsonUserDefault<VoiceSetting>.GetInstance().Get( chrType );
		}
		catch( Exception e )
		{
			Debug.LogWarning( "LoadJsons_VoiceSetting.Get : index {0}, Exception {1}", chrType, e );
			return null;
		}
	}
}
