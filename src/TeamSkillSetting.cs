using System;
using System.Collections.Generic;

/// <summary>
/// A team skill: fires (with team_skill_value_1 percent) when the three characters of
/// team_skill_chara_id ("0001,0002,0003") attack together. Row of LoadJsons_TeamSkillSetting.
/// </summary>
[Serializable]
public class TeamSkillSetting : ISetting
{
	public string team_skill_name			{ get ; set ; }
	public string team_skill_explain_text	{ get ; set ; }
	public string team_skill_chara_id		{ get ; set ; }
	public string team_skill_categoly		{ get ; set ; }	// ChrDefine.eSPSkill name
	public string team_skill_attack_type	{ get ; set ; }	// ChrDefine.eAttackType name
	public string team_skill_rare			{ get ; set ; }
	public string team_skill_value_1		{ get ; set ; }
	public string team_skill_value_2		{ get ; set ; }
	public string team_skill_value_3		{ get ; set ; }

	public static Dictionary<string, TeamSkillSetting> GetAll()
	{
		return ISettingGetter<TeamSkillSetting>.GetAll();
	}
}
