/*
 * Fetches where the player last was: it calls GetLastQuestInfo with an empty body, takes entry "0"
 * of the reply, and stores it in APEvent_Lobby_Dungeon.lastInfo. If there is no such entry, it
 * falls back to map 1, part 1, quest 1.
 */
using System;
using System.Collections.Generic;

public class JsonData_QuestLastInfo : LitJson.JsonData
{
}

[Serializable]
public class QuestLastInfo : QuestInfo
{
    public string backgroundImage { get; set; }
}

public class QuestLastInfoGetter : ISettingGetter<JsonData_QuestLastInfo, QuestLastInfo> {}

public class LoadJsons_QuestLastInfo : ILoadJsonUserNlib<JsonData_QuestLastInfo, QuestLastInfo>
{
    public readonly string REMOVE_JSON_PARAMS = " gone "; 

    public override string getMyApiName() {
        return ApiTarget.Name.GetLastQuestInfo.ToString();
    }

    protected override Dictionary<string, object> getNlibPostParameter() {
        return new Dictionary<string, object> ();
    }

    public override void OnLoad ()
    {
        var item = Get<QuestLastInfo>("0");
        if(item == null) {
            item = new QuestLastInfo() { mapId = "1", partId = "1", questId = "1"};
        }
        APEvent_Lobby_Dungeon.lastInfo = item;

        base.OnLoad ();
    }

    /// <summary>
    /// Only logs a warning; base.OnError is not called.
    /// </summary>
    public override void OnError (object message)
    {
        Debug.LogWarning ("{0}", message);
    }
}
