using System;
using UnityEngine;
using LitJson;

public class LoadJsons_QuestList : ILoadJsonUserDefault<QuestList> {

    public QuestDataCombine target_quest_data;

	private static readonly string file_format = "{0}_{1:d3}";

	public void setCategory(QuestDataCombine quest){
		target_quest_data = quest;
	}

    /// <summary>
    /// Builds the master file name. Types other than 0 and 4 use "_Type" plus the type, and others
    /// use the category index. For example, type 2 gives "&lt;api&gt;_Type_002", and type 0 with
    /// index "5" gives "&lt;api&gt;_005".
    /// </summary>
    public override string getMyApiName() {
        if(target_quest_data.categ.type > 0 && target_quest_data.categ.type != 4 ) {
            return string.Format(file_format, base.getMyApiName()+"_Type", target_quest_data.categ.type);
        }
        else if (target_quest_data.categ.type == 4){
        	// The null check on categ comes after categ.type has already been read, so only an
        	// empty index reaches the fallback 2.
        	return string.Format(file_format, base.getMyApiName(), target_quest_data.categ != null && !string.IsNullOrEmpty(target_quest_data.categ.index) ? int.Parse(target_quest_data.categ.index) : 2);
        }
        return string.Format(file_format, base.getMyApiName(), target_quest_data.categ != null && !string.IsNullOrEmpty(target_quest_data.categ.index) ? int.Parse(target_quest_data.categ.index) : 1);
    }
}

[Serializable]
public class QuestList : QuestInfo
{
    public string name { get; set; }
    public bool isEnabled { get; set; }
    public bool nextFlag { get; set; }
    public MyDateTime endDate { get; set; }
    public int boostType { get; set; }
    public int inventoryId { get; set; }
    /// <summary>True for a quest of the co-op ranking event (its menu shows the event icon).</summary>
    public bool isRanking { get; set; }

    /// <summary>
    /// Enum.Parse throws ArgumentException for a name that is not a defined member. For a number
    /// string it returns the cast value, so an undefined boostType such as 7 yields an unnamed enum
    /// value.
    /// </summary>
    public boostTypeEnum getBootType {
        get {
            return (boostTypeEnum)Enum.Parse(typeof(boostTypeEnum), boostType.ToString());
        }
    }

    public enum boostTypeEnum : int
    {
        none = 0,
        exp = 1,
        drop = 2,
        money = 3,
        ap = 4,
    }
}
