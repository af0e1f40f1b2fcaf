/*
 * Declares a setting row with two sprite-name keys, plus a loader and a getter that add nothing to
 * their generic bases.
 */
using System;
using UnityEngine;

public class LoadJsons_HighSchoolName : ILoadJsonUserDefault<HighSchoolName>
{

}

[System.Serializable]
public class HighSchoolName : ISetting
{
	public HighSchoolName(){}

	//HSTeam テキストを出す時にキーになるSpriteの名前
	public string team_name_sprite			{ get ; set ; }
	
	//HSTeam イメージを出す時にキーになるSpriteの名前
	public string team_icon_sprite			{ get ; set ; }
}

public class HighSchoolNameGetter : ISettingGetter<HighSchoolName>
{

}
