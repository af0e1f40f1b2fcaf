/*
 * Loads SkillSetting rows; the extension hook converts four raw values with ParseFloat into
 * distance, damage_time, crit_time and cool_time, then passes the row to the base hook.
 */
using UnityEngine;

public class LoadJsons_SkillSetting : ILoadJsonUserDefault<SkillSetting>
{
	public override string	getApiName() { return base.getApiName(); }

	protected override void setParamExtension( ref ISetting val )
	{
		SkillSetting setting = val as SkillSetting;

		// Rows whose type is null skip all four conversions and keep those fields at their
		// defaults.
		if( setting.type != null)
		{
			setting.distance    = ILoadJsonsUserConverter.ParseFloat( setting.range_distance );
			setting.damage_time = ILoadJsonsUserConverter.ParseFloat( setting.damage_seconds );
			setting.crit_time   = ILoadJsonsUserConverter.ParseFloat( setting.crit_seconds );
			setting.cool_time   = ILoadJsonsUserConverter.ParseFloat( setting.cool_seconds );
		}
		
		val = setting;

		base.setParamExtension( ref val );
	}
}
