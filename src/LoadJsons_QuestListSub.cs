/*
 * Loads the quest master list for a category from a named file and maps each entry to
 * QuestListSub. setCategory must supply the category before getMyApiName is called. These master
 * records later receive per-player progress in QuestListSubTrn.mergeMaster.
 */
using System;
using UnityEngine;
using LitJson;

public class LoadJsons_QuestListSub : ILoadJsonUserDefault<QuestListSub> {

    public QuestDataCombine target_quest_data;
	private static readonly string file_format = "{0}_{1:d3}";

	public void setCategory(QuestDataCombine quest){
		target_quest_data = quest;
	}

    /// <summary>
    /// With format "{0}_{1:d3}": for a type above 0 other than 4, the type is padded (base "X",
    /// type 2 gives "X_Type_002"). Type 4 uses the category index or 2 ("X_005" for index "5"), and
    /// any other type uses the index or 1. A non-numeric index makes int.Parse throw.
    /// </summary>
    public override string getMyApiName() {
        if(target_quest_data.categ.type > 0 && target_quest_data.categ.type != 4 ) {
            return string.Format(file_format, base.getMyApiName()+"_Type", target_quest_data.categ.type);
        }
        else if (target_quest_data.categ.type == 4){
			return string.Format(file_format, base.getMyApiName(), target_quest_data.categ != null && !string.IsNullOrEmpty(target_quest_data.categ.index) ? int.Parse(target_quest_data.categ.index) : 2);
        }
		return string.Format(file_format, base.getMyApiName(), target_quest_data.categ != null && !string.IsNullOrEmpty(target_quest_data.categ.index) ? int.Parse(target_quest_data.categ.index) : 1);
    }

    protected override void setParamExtension (ref ISetting val)
    {
        base.setParamExtension(ref val);
    }
}

[Serializable]
public class QuestListSub : QuestInfo
{
	/// <summary>
	/// Starts non-null, so a quest with no progress still has all flags false.
	/// </summary>
	public ChallengeFlags challengeFlags = new ChallengeFlags();

	public string name { get; set; }
	public int level { get; set; }
	public int stamina { get; set; }
	public string remain { get; set; }
	public int clear { get; set; }
	public int clearCount { get; set; }
	public int playCount { get; set; }
	public int boostType { get; set; }
	public int element { get; set; }
	public int rank { get; set; }
	public int repeat_clear_reward1 { get; set; }
	public int repeat_clear_reward2 { get; set; }
	public int repeat_clear_reward3 { get; set; }
	public int repeat_clear_reward4 { get; set; }
	public int repeat_clear_reward5 { get; set; }
	public int repeat_clear_reward_id1 { get; set; }
	public int repeat_clear_reward_id2 { get; set; }
	public int repeat_clear_reward_id3 { get; set; }
	public int repeat_clear_reward_id4 { get; set; }
	public int repeat_clear_reward_id5 { get; set; }
	public bool current { get; set; }
	public bool isEnabled { get; set; }
	public bool active { get; set; }
	public QuestGuestInfo guest { get; set; }

	/// <summary>
	/// Enum.Parse on the number's string form also accepts values not named in the enum: 7 becomes
	/// (boostTypeEnum)7 rather than throwing.
	/// </summary>
	public QuestList.boostTypeEnum getBootType {
		get {
			return (QuestList.boostTypeEnum)Enum.Parse(typeof(QuestList.boostTypeEnum), boostType.ToString());
		}
	}
}
