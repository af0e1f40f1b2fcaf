/*
 * Defines the master record for a monster card, which the default loader fills and
 * MstMonsterGetter reads. Most fields are copied straight from JSON. chara_scale is parsed into
 * the Vector3 charaScale at the moment it is set, and image is built from the row index each time
 * it is read.
 */
using System;
using UnityEngine;
using System.Globalization;

public class LoadJsons_MstMonster : ILoadJsonUserDefault<MstMonster>
{
    /// <summary>
    /// Only defers to the base implementation, so rows are filled the same way as in any
    /// default-loaded table.
    /// </summary>
    protected override void setParamExtension(ref ISetting val)
    {
        base.setParamExtension(ref val);
    }
}

[Serializable]
public class MstMonster : ISetting
{
    public string assetbundle { get; set; }
    public string name { get; set; }
    public string group { get; set; }
    public string sex_id { get; set; }
    public string like_name { get; set; }
    public string dislike_name { get; set; }
    public string bloodtype { get; set; }
    public string birthday { get; set; }
    public string chr_kind { get; set; }
    public int chara_rare { get; set; }
    public int chara_max_lv { get; set; }
    public int chara_limit_break { get; set; }
    public int card_type { get; set; }
    public int chara_mini_ap1 { get; set; }
    public int chara_max_ap1 { get; set; }
    public int chara_mini_ap2 { get; set; }
    public int chara_max_ap2 { get; set; }
    public int chara_mini_hp { get; set; }
    public int chara_mini_atk { get; set; }
    public int chara_max_hp1 { get; set; }
    public int chara_max_atk1 { get; set; }
    public int chara_max_hp2 { get; set; }
    public int chara_max_atk2 { get; set; }
    public int chara_def { get; set; }

    public string _chara_scale { get; set; }
    public string chara_scale { get
        {
            return _chara_scale;
        }
        set
        {
            // The raw string is stored before parsing, so if a part fails to parse, chara_scale
            // still returns the new text while charaScale may be only partly updated.
            _chara_scale = value;
            // The value must be three comma-separated numbers, x,y,z, with a period as the decimal
            // mark whatever the device's culture, e.g. "1.5,1,1".
            string[] spdata = _chara_scale.Split(',');
            // charaScale is a field, so setting its x, y and z here changes the stored vector;
            // fewer than three parts throws IndexOutOfRangeException.
            charaScale.x = float.Parse(spdata[0], CultureInfo.InvariantCulture);
            charaScale.y = float.Parse(spdata[1], CultureInfo.InvariantCulture);
            charaScale.z = float.Parse(spdata[2], CultureInfo.InvariantCulture);
        }   
    }

    public Vector3 charaScale;
    /// <summary>
    /// Pads the numeric index to four digits, so index "12" gives "chara_0012"; a non-numeric index
    /// throws FormatException.
    /// </summary>
    public string image { get { return string.Format("chara_{0:0000}", int.Parse(index)); } }
    public int chara_element { get; set; }
    public string old_school { get; set; }
    public string chara_leader_s_id { get; set; }
    public string leader_s_name { get; set; }
    public string chara_sp_s_id { get; set; }
    public string sp_s_name { get; set; }
    public string chara_ac_s_id { get; set; }
    public string chara_ac_skill_id { get; set; }
    public string ac_s_name { get; set; }
    public int chara_grow_type_id { get; set; }
    public int sell_base { get; set; }
    public int exp_base { get; set; }
    public string chara_book_id { get; set; }
    public int personality { get; set; }
    public string chara_words00 { get; set; }
    public string chara_words01 { get; set; }
    public string chara_words02 { get; set; }
    public string chara_voice00 { get; set; }
}

public class MstMonsterGetter : ISettingGetter<MstMonster>{
}
