/*
 * Sends the end-of-quest request and parses the reply into QuestEndResult and its nested status,
 * drop and clear-reward records. Awake snapshots the quest instance ID, the matching ID from saved
 * settings and the battle score. Each time the request is built, getMyApiName and
 * getNlibPostParameter read the saved settings again to choose between the matching and plain
 * quest endpoints. When the reply loads, OnLoad stores the save game before handing control to the
 * base loader.
 */
using System;
using System.Collections.Generic;

public class JsonData_QuestEndDummy : LitJson.JsonData {}

public class LoadJsons_QuestEnd : ILoadJsonUserNlib<JsonData_QuestEndDummy, QuestEndResult>
{
    public int send_instanceId = 0;
    public uint send_matchingId = 0;
    public int send_clear_time = 0;
    public List<int> send_drop_list = null;

    private bool mloadlock = false;

    private int score;
    public List<float> send_unit_list = new List<float> ();

    public void setCategory(QuestCategList q){
    }
    /// <summary>
    /// The values are captured once, when the component wakes. If either the Quest instance or the
    /// saved settings are missing, instance ID, matching ID and score keep their defaults of 0 and
    /// are still posted.
    /// </summary>
    private void Awake() {
        SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance ();
        Savedata_OtherSettings value = save.Read<Savedata_OtherSettings> ();
        if (LocationEntityBase<Quest>.getInstance () != null && value != null) {
            Debug.Log ("instanceId : {0}, matchingId", LocationEntityBase<Quest>.getInstance ().QuestInstanceID, value.matching_id);

            send_instanceId = LocationEntityBase<Quest> .getInstance ().QuestInstanceID;
            send_matchingId = value.matching_id;

            score = SystemBase<BattleSystem>.Instance.TotalResult;
        }
        mloadlock = false;
    }
    public override void OnLoad() { 
        Debug.Log ("LoadJsons_QuestEnd : OnLoad --------------------------------------------------------------- ");
        if (SystemBase<BattleSystem>.Instance != null) {
        }

        // The save game is stored before base.OnLoad runs, so it is written before the base loader
        // continues with the reply.
        APEvent_QuestMainMenu.Event_SaveGame_Store ();
        base.OnLoad ();
    }

    public enum ResultCode : int
    {
        QUEST_NO_QUEST = 160002,
    }

    /// <summary>
    /// The saved settings are read fresh on every call: is_matching true selects EndMatching, while
    /// missing settings or a false flag select EndQuest.
    /// </summary>
    public override string getMyApiName ()
    {
        SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance ();
        Savedata_OtherSettings value = save.Read<Savedata_OtherSettings> ();

        if (value != null && value.is_matching) {
            Debug.Log ("****************************************** Call EndMatching ******************************************");
            return ApiTarget.Name.EndMatching.ToString ();
        } else {
            mloadlock = true;

            Debug.Log ("****************************************** Call EndQuest ******************************************");
            return ApiTarget.Name.EndQuest.ToString ();
        }
    }

    /// <summary>
    /// Example: instance 12 with score 3400 posts {instance_id: 12, score: 3400}, and matching_id
    /// is added only while the settings say is_matching. That flag is read now, but the matching ID
    /// is the one captured in Awake.
    /// </summary>
    protected override Dictionary<string, object> getNlibPostParameter() {

        var parameters = new Dictionary<string, object> ();
        parameters.Add ("instance_id", send_instanceId);
        parameters.Add ("score", score);

        SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance ();
        Savedata_OtherSettings value = save.Read<Savedata_OtherSettings> ();
        if (value != null && value.is_matching) {
            parameters ["matching_id"] = send_matchingId;
        }

        return parameters;
    }
}

[Serializable]
public class QuestEndResult : ISetting
{
    public EndQuestResultStatus status { get; set; }
    public EndQuestResultCommonDropList[] commonDropList { get; set; }
    public EndQuestResultFirstClearData firstClear { get; set; }
    public EndQuestResultRepeatClearData repeatClear { get; set; }
    public bool isLevelUp { get; set; }
    public QuestCooper helperList { get; set; }
    public QuestPlayRankData playRank { get; set; }
    public bool lastPart { get; set; }
}

public class EndQuestResultStatus
{
    public int level  { get; set; }
    public int exp  { get; set; }
    public int nextExp  { get; set; }
    public int stamina  { get; set; }
    public int maxStamina  { get; set; }
    /// <summary>
    /// Kept as raw JsonData; it is not mapped to a typed date.
    /// </summary>
    public LitJson.JsonData lastUpdateStaminaDate { get; set; }
    public int money  { get; set; }
    public int friendPoint  { get; set; }
    public int MaxStamina { get; set; }
    public int MaxFriend { get; set; }
    public uint MaxCost { get; set; }
}

public class EndQuestResultCommonDropList {
    public int inventoryId { get; set; }

    public bool newFlag { get; set; }
}

public class EndQuestResultFirstClearData
{
    public int category  { get; set; }
    public int itemId  { get; set; }
    public int count  { get; set; }
}

public class EndQuestResultRepeatClearData
{
    public int category  { get; set; }
    public int itemId  { get; set; }
    public int count  { get; set; }
}

public class QuestEndGetter : ISettingGetter<JsonData_QuestEndDummy, QuestEndResult>{}
