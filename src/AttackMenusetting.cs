using System;

/// <summary>
/// How a telop (style "Telop_&lt;name&gt;") flies in and out; the "common" row names the info
/// message object. Row of LoadJsons_AttackMenusetting; read through AttackMenusetting_Getter.
/// </summary>
[Serializable]
public class AttackMenusetting : ISetting
{
	public string tween_type				{ get ; set ; }	// iTween.EaseType name
	public string tween_from_position		{ get ; set ; }	// "x,y,z"
	public string tween_from_scale			{ get ; set ; }	// "x,y,z"
	public double tween_from_alpha			{ get ; set ; }
	public double tween_movetime			{ get ; set ; }
	public double tween_start_waittime		{ get ; set ; }
	public string info_objectname			{ get ; set ; }
}
