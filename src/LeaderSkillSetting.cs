/*
 * Holds leader skill rows as seven string fields and offers a static lookup that reads them by key
 * from the shared generic loader instance.
 */
using System;
using UnityEngine;

public class LoadJsons_LeaderSkillSetting : ILoadJsonUserDefault<LeaderSkillSetting>
{
	public override string	getApiName() { return base.getApiName(); }
	public static LeaderSkillSetting Get( string index )
	{
		LeaderSkillSetting setting = new LeaderSkillSetting();

		// Any exception from the lookup is logged with the key and turned into a null result, so
		// callers receive either the entry or null.
		try
		{
			setting = ILoadJsonUserDefault<LeaderSkillSetting>.GetInstance().Get( index );
		}
		catch( Exception e )
		{
			Debug.LogWarning( "LoadJsons_LeaderSkillSetting.Get : index {0}, Exception {1}",index, e );
			setting = null;

		}

		return setting;
	}
}

[Serializable]
public class LeaderSkillSetting : ISetting
{
	public LeaderSkillSetting(){}
	public string leader_skill_name			{ get ; set ; }
	public string leader_skill_categoly			{ get ; set ; }
	public string leader_skill_explain			{ get ; set ; }
	public string leader_skill_value_1			{ get ; set ; }
	public string leader_skill_value_2			{ get ; set ; }
	public string leader_skill_value_3			{ get ; set ; }
	public string leader_skill_value_4			{ get ; set ; }
}
