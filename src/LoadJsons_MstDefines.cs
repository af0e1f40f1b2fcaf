/*
 * Turns the pipe-separated key=value strings of a loaded MstDefines record into lookup
 * dictionaries after the base loader has set its parameters. Each string field feeds one of three
 * parsers, which differ only in key and value types: int to string, string to float, or string to
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Globalization;

public class LoadJsons_MstDefines : ILoadJsonUserDefault<MstDefines>
{
    public static readonly char DELIMITER_CONTENT  = '|';
    public static readonly char DELIMITER_KEYVALUE = '=';

    protected override void setParamExtension(ref ISetting val)
    {
        base.setParamExtension(ref val);
        MstDefines obj = val as MstDefines;
        obj.attribute = ParseDictionary(obj.attributes_string);
        obj.attribute_sprite = ParseDictionary(obj.attributes_sprite_string);
        obj.rare = ParseDictionary(obj.rares_string);
        obj.rare_sprite = ParseDictionary(obj.rares_sprite_string);
        obj.card_type_sprite = ParseDictionary(obj.card_type_sprite_string);
        obj.card_type = ParseDictionary(obj.card_type_string);
        obj.priority_coef = ParseDictionary_StrFloat(obj.priority_coef_string);
        obj.sort_button = ParseDictionary_StrStr(obj.sort_button_string);
        obj.filter_button = ParseDictionary_StrStr(obj.filter_button_string);
        obj.card_info = ParseDictionary_StrStr(obj.card_info_string);
    }

    private Dictionary<int, string> ParseDictionary(string str)
    {
        // Each entry is split on '=' and both sides are trimmed, so "1 = Fire | 2=Water" gives {1:
        // "Fire", 2: "Water"}; a repeated key makes ToDictionary throw, and so does an entry
        // without '=', on the [1] index.
        return str.Split(DELIMITER_CONTENT).ToDictionary(c => int.Parse(c.Split(DELIMITER_KEYVALUE)[0].Trim()), c => c.Split(DELIMITER_KEYVALUE)[1].Trim());
    }

    /// <summary>
    /// The float value is read with the invariant culture's number format.
    /// </summary>
    private Dictionary<string, float> ParseDictionary_StrFloat(string str)
    {
        return str.Split(DELIMITER_CONTENT).ToDictionary(c => c.Split(DELIMITER_KEYVALUE)[0].Trim(), c => float.Parse(c.Split(DELIMITER_KEYVALUE)[1].Trim(), CultureInfo.InvariantCulture));
    }

    private Dictionary<string, string> ParseDictionary_StrStr(string str)
    {
        // Keys stay strings here, so "a=x|b=y" maps "a" to "x" and "b" to "y".
        return str.Split(DELIMITER_CONTENT).ToDictionary(c => c.Split(DELIMITER_KEYVALUE)[0].Trim(), c => c.Split(DELIMITER_KEYVALUE)[1].Trim());
    }
}
