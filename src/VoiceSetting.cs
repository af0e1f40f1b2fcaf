using System;

/// <summary>
/// A character's battle voices (clip names) and the bundle holding them; the row is keyed by the
/// character type, and AudioManager2.ReqVoice picks a column by name.
/// </summary>
[Serializable]
public class VoiceSetting : ISetting
{
	public string assetbundle			{ get ; set ; }
	public string clear_voice			{ get ; set ; }
	public string breakattack_voice		{ get ; set ; }
	public string finish_voice			{ get ; set ; }
	public string skill_voice			{ get ; set ; }
	public string hitpvp_voice			{ get ; set ; }
	public string hitpve_voice			{ get ; set ; }
	public string damage_voice			{ get ; set ; }
	public string charge_voice			{ get ; set ; }
	public string dead_voice			{ get ; set ; }
	public string shot_voice			{ get ; set ; }
}
