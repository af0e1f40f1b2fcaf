using System;
using System.Collections.Generic;

/// <summary>
/// Common display definitions (Json/LoadJsons_MstDefines.txt, row "common"): the *_string fields
/// hold "key=value|key=value" lists, which LoadJsons_MstDefines parses into the tables.
/// </summary>
[Serializable]
public class MstDefines : ISetting
{
	public string attributes_string { get; set; }
	public string attributes_sprite_string { get; set; }
	public string rares_string { get; set; }
	public string rares_sprite_string { get; set; }
	public string card_type_sprite_string { get; set; }
	public string card_type_string { get; set; }
	public string priority_coef_string { get; set; }
	public string sort_button_string { get; set; }
	public string filter_button_string { get; set; }
	public string card_info_string { get; set; }
	/// <summary>
	/// True while the build is under store review (start-session reports are then not sent).
	/// </summary>
	public bool review_bool { get; set; }

	public Dictionary<int, string> attribute = new Dictionary<int, string>();
	public Dictionary<int, string> attribute_sprite = new Dictionary<int, string>();
	public Dictionary<int, string> rare = new Dictionary<int, string>();
	public Dictionary<int, string> rare_sprite = new Dictionary<int, string>();
	public Dictionary<int, string> card_type_sprite = new Dictionary<int, string>();
	public Dictionary<int, string> card_type = new Dictionary<int, string>();
	public Dictionary<string, float> priority_coef = new Dictionary<string, float>();
	public Dictionary<string, string> sort_button = new Dictionary<string, string>();
	public Dictionary<string, string> filter_button = new Dictionary<string, string>();
	public Dictionary<string, string> card_info = new Dictionary<string, string>();
}
