using UnityEngine;

/// <summary>
/// One telop style (an AttackMenusetting row) with its text columns converted.
/// </summary>
public class AttackMenusetting_Getter : ISettingGetter<AttackMenusetting>
{
	private AttackMenusetting _data;

	public AttackMenusetting_Getter(string index) { _data = table(index); }

	/// <summary>The "common" row; looked up again on every access.</summary>
	public static AttackMenusetting_Getter common { get { return new AttackMenusetting_Getter(Define._setting_common); } }

	public iTween.EaseType tween_type		{ get { return ParseTweeneri(_data.tween_type); } }
	public Vector3 tween_from_position		{ get { return ParseVector3(_data.tween_from_position); } }
	public Vector3 tween_from_scale			{ get { return ParseVector3(_data.tween_from_scale); } }
	public float tween_from_alpha			{ get { return ParseFloat(_data.tween_from_alpha); } }
	public float tween_movetime				{ get { return ParseFloat(_data.tween_movetime); } }
	public float tween_start_waittime		{ get { return ParseFloat(_data.tween_start_waittime); } }
	public string info_objectname			{ get { return _data.info_objectname; } }
}
