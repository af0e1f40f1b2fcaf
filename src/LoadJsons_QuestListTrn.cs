using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class JsonData_QuestListTrn : JsonData {}

/// <summary>
/// Fetches the player's part progress through the GetPartList API.
/// </summary>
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

    /// <summary>
    /// Copies partId into index so entries are keyed by part.
    /// </summary>
    protected override void setParamExtension (ref ISetting val)
    {
        var v = val as QuestListTrn;
        v.index = v.partId;
        val = v as ISetting;
        base.setParamExtension (ref val);
    }

    protected override Dictionary<string, object> getNlibPostParameter() {
		// Type 4 always asks for map "1", whatever the category index is. Other types use the
		// index, or "1" when it is empty.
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
        return string.Format("quest:{0}-{1}-{2}.", mapId, partId, questId);
    }
}
