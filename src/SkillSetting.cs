using System;

/// <summary>
/// A skill's range and timings. The table gives them as text (range_distance, *_seconds);
/// LoadJsons_SkillSetting turns them into the float fields.
/// </summary>
[Serializable]
public class SkillSetting : ISetting
{
	public string type				{ get ; set ; }
	public string range_distance	{ get ; set ; }
	public string damage_seconds	{ get ; set ; }
	public string crit_seconds		{ get ; set ; }
	public string cool_seconds		{ get ; set ; }

	public float distance;
	public float damage_time;
	public float crit_time;
	public float cool_time;
}
