/*
 * Fetches per-player part progress from GetPartList and combines it with the part master.
 * LoadToQuestListMerge loads both lists, and mergeMaster then marks which master parts the player
 * has reached. setCategory must run before the request, since the posted map_id and type come from
 * the chosen category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

public class JsonData_QuestListTrn : JsonData {}

public class LoadJsons_QuestListTrn : ILoadJsonUserNlib<JsonData_QuestListTrn, QuestListTrn>
{
    public QuestDataCombine target_quest_data;

    public readonly string REMOVE_JSON_PARAMS = " gone "; 
	public void setCategory(QuestDataCombine quest){
		target_quest_data = quest;
	}

    public override string getMyApiName() {
        return ApiTarget.Name.GetPartList.ToString();
    }

    protected override void setParamExtension (ref ISetting val)
    {
        var v = val as QuestListTrn;
        // Copies partId into index before the base step.
        v.index = v.partId;
        val = v as ISetting;
        base.setParamExtension (ref val);
    }

    protected override Dictionary<string, object> getNlibPostParameter() {
		// Type 4 always posts map_id "1", whatever the category index. Other types post the index,
		// or "1" when it is empty.
		if (target_quest_data.categ.type == 4) {
			return new Dictionary<string, object> () {
				{ "map_id", "1"},
				{ "type", target_quest_data.categ.type},
			};

		}
        return new Dictionary<string, object> () {
			{ "map_id", string.IsNullOrEmpty(target_quest_data.categ.index) ? "1" : target_quest_data.categ.index},
            { "type", target_quest_data.categ.type},
        };
    }

    protected override void setParamExtensionParseBefore<Tresult>(ref Tresult val) {
        var v = val as JsonData;
        val = v as Tresult;

    }
}

[Serializable]
public class QuestListTrn : QuestInfo {

	/// <summary>
	/// The master parts (map spots) the player has reached, marked isEnabled, followed by the next
	/// locked part, so the map shows one spot ahead. A part matches on partId, and for type 0 also
	/// on mapId.
	/// </summary>
	public static Dictionary<string, QuestList> mergeMaster(int type)
	{
		var result = new Dictionary<string, QuestList>();
		var master = ILoadJsonUserDefault<QuestList>.GetInstance();
		var trans = ILoadJsonUserDefault<JsonData_QuestListTrn>.GetInstance();
		if (master == null || trans == null) {
			return result;
		}
		// Null entries are dropped so the match below only sees parsed progress records.
		var reached = trans.GetAll<QuestListTrn>().Values.Where(c => c != null).ToList();
		bool locked_added = false;
		// Keys are sorted as integers, so every key must be numeric. Example: master keys 1 to 4
		// with parts 1 and 2 reached gives 1 and 2 enabled plus 3 locked, and 4 is left out. If
		// key 1 is unreached and key 2 reached, the result is 1 (locked) and 2. isEnabled is
		// written onto the master objects themselves.
		foreach (var item in master.GetAll().OrderBy(c => int.Parse(c.Key))) {
			item.Value.isEnabled = reached.Any(c => c.partId == item.Value.partId && (type > 0 || c.mapId == item.Value.mapId));
			if (item.Value.isEnabled) {
				result[item.Key] = item.Value;
			} else if (!locked_added) {
				locked_added = true;
				result[item.Key] = item.Value;
			}
		}
		return result;
	}

	/// <summary>
	/// Loads the part master and the part progress together, then calls callback.
	/// </summary>
	public static void LoadToQuestListMerge(GameObject hundle, QuestDataCombine comb, System.Action callback) {
		QuestDataUtility.LoadToMasterAndTransaction<LoadJsons_QuestList, LoadJsons_QuestListTrn>(hundle, comb, callback);
	}
}

[Serializable]
public class QuestInfo : ISetting
{
    public QuestInfo () {
    }

    public string mapId { get; set; }
    public string partId { get; set; }
    public string questId { get; set; }

    public override string ToString ()
    {
        // Example: map "1", part "2", quest "3" gives "quest:1-2-3.".
        return string.Format("quest:{0}-{1}-{2}.", mapId, partId, questId);
    }
}
