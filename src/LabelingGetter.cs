/// <summary>
/// The "common" row of the label settings: the formats of the damage numbers.
/// </summary>
public class LabelingGetter : ISettingGetter<Labelingsetting>
{
	static private Labelingsetting common { get { return table(Define._setting_common); } }

	static public string add_damage_string_forplayer { get { return common.add_damage_string_forplayer; } }
	static public string add_damage_string_forenemy { get { return common.add_damage_string_forenemy; } }
}
