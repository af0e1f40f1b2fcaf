using System;

/// <summary>
/// A row of LoadJsons_Labelingsetting.
/// </summary>
[Serializable]
public class Labelingsetting : ISetting
{
	public string add_damage_string_forplayer	{ get ; set ; }	// format of a damage number over a player, {0} = the number (LabelingGetter)
	public string add_damage_string_forenemy	{ get ; set ; }	// the same over an enemy
}
