using System;

/// <summary>
/// A character's active skill (MstMonster.chara_ac_skill_id). Row of LoadJsons_ActiveSkillSetting.
/// </summary>
[Serializable]
public class ActiveSkillSetting : ISetting
{
	public string ac_skill_name				{ get ; set ; }
	public string ac_skill_explain_text		{ get ; set ; }
	public string ac_skill_categoly			{ get ; set ; }	// ChrDefine.eSPSkill name
	public string ac_skill_turn				{ get ; set ; }
	public string ac_skill_value_1			{ get ; set ; }
	public string ac_skill_value_2			{ get ; set ; }
	public string ac_skill_value_3			{ get ; set ; }
	public string ac_skill_value_4			{ get ; set ; }
}
