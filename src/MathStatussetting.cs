/*
 * Holds one set of combat-tuning values: attribute match rates, damage rates, critical and random
 * damage factors, reload time added by damage, hate and tension amounts for trigger, attack, heal
 * and damage events, and two viewer flags. A static accessor returns the entry stored under the
 * fixed key "common".
 */
using System;

public class LoadJsons_MathStatussetting : ILoadJsonUserDefault<MathStatussetting>
{
	public override string    getApiName(){ return base.getApiName();}
	public static MathStatussetting GetCommonMathStatus()
	{
		// Always asks the shared loader instance for the "common" key; unlike the skill lookups in
		// this document, it has no exception handling.
		return ILoadJsonUserDefault<MathStatussetting>.GetInstance().Get( "common" );
	}
}

/// <summary>
/// ステータスランゲージ
/// </summary>
[Serializable]
public class MathStatussetting : ISetting
{
	/// <summary>
	/// The two attribute match rates are doubles, while the two damage rates next to them are ints.
	/// </summary>
	public double attribute_match_rate0 					{ get ; set ; }
	public double attribute_match_rate1 						{ get ; set ; }
	public int math_damage_rate0						{ get ; set ; }
	public int math_damage_rate1						{ get ; set ; }
	public double damage_critical						{ get ; set ; }
	public double damage_rand_rate						{ get ; set ; }
	public double add_reload_time_by_damage				{ get ; set ; }

	public string  view_attr_up_string								{ get ; set ; }
	public string  view_attr_down_string		  						{ get ; set ; }
	public string  view_critical_string			  						{ get ; set ; }
	
	public int    ondamage_addtime								{ get ; set ; }
	
	public int    capsel_volume									{ get ; set ; }
	
	public int    hate_OnTriggerEnter							{ get ; set ; }
	public int    hate_OnTriggerExit							{ get ; set ; }
	public int    hate_OnTriggerStay							{ get ; set ; }
	public int    hate_OnHeal									{ get ; set ; }
	public int    hate_OffTrigger								{ get ; set ; }
	
	/// <summary>
	/// The switch point and the attack hate value are stored as strings, unlike the numeric hate
	/// amounts around them.
	/// </summary>
	public string  hate_switch_point							{ get ; set ; }	
	
	public string hate_OnAttack									{ get ; set ; }
	
	public double hate_change_limit								{ get ; set ; }	
	public double hate_rate_distance							{ get ; set ; }
	public double hate_rate_angle								{ get ; set ; }
	public double hate_rate_hitpoint							{ get ; set ; }

	/// <summary>
	/// The two viewer flags are plain booleans that start false.
	/// </summary>
	public bool	 hate_viewer									{ get ; set ; }
	public bool	 reload_viewer									{ get ; set ; }	
	
	public int    tension_OnTriggerEnter						{ get ; set ; }
	public int    tension_OnTriggerExit							{ get ; set ; }
	public int    tension_OnTriggerStay							{ get ; set ; }
	public int    tension_OffTrigger							{ get ; set ; }
	
	public int    tension_OnAttack								{ get ; set ; }
	public int    tension_OnHeal								{ get ; set ; }
	public int    tension_OnDamage								{ get ; set ; }
}
