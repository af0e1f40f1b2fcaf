using System;
using UnityEngine;

/// <summary>
/// The active skills of the quest scene, Json/LoadJsons_ActiveSkillSetting.txt.
/// </summary>
public class LoadJsons_ActiveSkillSetting : ILoadJsonUserDefault<ActiveSkillSetting>
{
	/// <summary>The skill of that id, or null (logged) when there is none.</summary>
	public static ActiveSkillSetting Get( string index )
	{
		try
		{
			return ILoadJsonUserDefault<ActiveSkillSetting>.GetInstance().Get( index );
		}
		catch( Exception e )
		{
			Debug.LogWarning( "LoadJsons_ActiveSkillSetting.Get : index {0}, Exception {1}", index, e );
			return null;
		}
	}
}
