/*
 * Merges a quest master list with per-player quest progress for the part last chosen in
 * QuestDataUtility.lastQuestDataCombine. mergeMaster narrows the master records to that part,
 * copies each progress record onto its matching master entry, and returns only entries that
 * received progress. LoadToQuestListMerge loads both lists first. ChallengeFlags and
 * QuestGuestInfo are the shapes the progress carries.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class JsonData_QuestListSubTrn : JsonData {}

[Serializable]
public class QuestListSubTrn : QuestInfo
{
	public ChallengeFlags  challengeFlag;

	public int  clear { get; set; }
	public int  clearCount { get; set; }
	public int  playCount { get; set; }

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

	public QuestGuestInfo guest { get; set; }

	public static Dictionary<string, QuestListSub> mergeMaster()
	{
		// A master entry is kept if any of three tests holds. The first is that its mapId equals
		// the category index and its partId equals the quest index. The second is that the type is
		// 4 and the quest index plus 4000 equals partId, so "3" matches part "4003". The third is
		// that the type is above 0 but not 4 and partId equals the quest index. For type 4, every
		// partId reached by that test must be numeric.
		Dictionary<string, QuestListSub> data = ISettingGetter<JsonData, QuestListSub>.GetAll ()
			.Where(c =>((QuestDataUtility.lastQuestDataCombine.categ.index == c.Value.mapId 
			&& QuestDataUtility.lastQuestDataCombine.quest.index == c.Value.partId)
		        || (QuestDataUtility.lastQuestDataCombine.categ.type == 4 && int.Parse(QuestDataUtility.lastQuestDataCombine.quest.index) + 4000 == int.Parse(c.Value.partId))
		        || (QuestDataUtility.lastQuestDataCombine.categ.type > 0 && QuestDataUtility.lastQuestDataCombine.categ.type != 4 && QuestDataUtility.lastQuestDataCombine.quest.index == c.Value.partId))
			)
			.ToDictionary (c => c.Key, c => c.Value);
		Dictionary<string, QuestListSubTrn> trans = ISettingGetter<JsonData_QuestListSubTrn, QuestListSubTrn>.GetAll ();

		// If either list is empty, nothing is copied, and only entries already marked active are
		// returned.
		if(data != null && data.Count() > 0 && trans != null && trans.Count () > 0 ) {

			foreach (var item in trans) {
				IEnumerable<KeyValuePair<string, QuestListSub>> data_t;
                // A progress record matches on map, part and quest ID. For any type above 0 it
                // matches on part and quest alone. Records with no match are skipped, and only the
                // first match is updated.
                if ((data_t = data.Where (c => (item.Value.mapId == c.Value.mapId && item.Value.partId == c.Value.partId
                    && item.Value.questId == c.Value.questId) || 
                    (QuestDataUtility.lastQuestDataCombine.categ.type >0 &&
                        item.Value.partId == c.Value.partId
                        && item.Value.questId == c.Value.questId))
					).Count () == 0)
					continue;
				var val = data_t.First ();
				val.Value.isEnabled = true;
				val.Value.clear = item.Value.clear;
				val.Value.clearCount = item.Value.clearCount;
				val.Value.playCount = item.Value.playCount;
				// Null flags or guest data are replaced with fresh defaults, so later reads never
				// meet null here.
				val.Value.challengeFlags = item.Value.challengeFlag!=null ? item.Value.challengeFlag : new ChallengeFlags();
				val.Value.active = true;
				val.Value.guest = item.Value.guest!=null ? item.Value.guest : new QuestGuestInfo ();
				val.Value.rank = item.Value.rank;
				val.Value.repeat_clear_reward1 = item.Value.repeat_clear_reward1;
				val.Value.repeat_clear_reward2 = item.Value.repeat_clear_reward2;
				val.Value.repeat_clear_reward3 = item.Value.repeat_clear_reward3;
				val.Value.repeat_clear_reward4 = item.Value.repeat_clear_reward4;
				val.Value.repeat_clear_reward5 = item.Value.repeat_clear_reward5;
				val.Value.repeat_clear_reward_id1 = item.Value.repeat_clear_reward_id1;
				val.Value.repeat_clear_reward_id2 = item.Value.repeat_clear_reward_id2;
				val.Value.repeat_clear_reward_id3 = item.Value.repeat_clear_reward_id3;
				val.Value.repeat_clear_reward_id4 = item.Value.repeat_clear_reward_id4;
				val.Value.repeat_clear_reward_id5 = item.Value.repeat_clear_reward_id5;
			}
		}

		// Only entries with progress copied onto them are active, so master quests without
		// progress are left out.
		return data.Where(c => c.Value.active).ToDictionary (c => c.Key, c => c.Value);
	}

	public static void LoadToQuestListMerge(GameObject hundle, QuestDataCombine comb, System.Action callback) {
		QuestDataUtility.LoadToMasterAndTransaction<LoadJsons_QuestListSub, LoadJsons_QuestListSubTrn> (hundle, comb, callback);
	}
}

[Serializable]
public class QuestGuestInfo
{
    /// <summary>
    /// Defaults: mstId "0", level 1, skillId "0" and skillLevel "0".
    /// </summary>
    public QuestGuestInfo() {
        this.mstId = "0";
        this.level = 1;
        this.skillId = "0";
        this.skillLevel = "0";
    }

    public int inventoryId { get; set; }

    public string mstId { get; set; }

    public int level  { get; set; }

    public int exp  { get; set; }

    public string skillId  { get; set; }

    public string skillLevel  { get; set; }

    public int attack { get; set; }

    public bool isEvent { get; set; }

    public int eventAtk { get; set; }

    public int eventHp { get; set; }
}

[Serializable]
public class ChallengeFlags {
	/// <summary>
	/// Filled from challengeFlag keys "1", "2" and "3" by the progress loader's pre-filter.
	/// </summary>
	public bool gold;
	public bool silver;
	public bool bronze;
}

public class QuestListSubTrnGetter : ISettingGetter<JsonData_QuestListSubTrn, QuestListSubTrn> {}
