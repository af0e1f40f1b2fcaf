/*
 * Ends a matching quest: it always calls EndMatching, posting the instance ID and matching ID
 * captured in Awake with no score, and parses the reply into the same QuestEndResult used for a
 * plain quest end.
 */
using System.Collections.Generic;

public class JsonData_QuestEndMatchingDummy : LitJson.JsonData {}

public class LoadJsons_QuestEndMatching : ILoadJsonUserNlib<JsonData_QuestEndMatchingDummy, QuestEndResult>
{
    public int send_instanceId = 0;
    public uint send_matchingId = 0;
    public int send_clear_time = 0;
    public List<int> send_drop_list = null;

    public List<float> send_unit_list = new List<float> ();

    public void setCategory(QuestCategList q){
    }
    private void Awake() {
        SaveGame save = LocationDefault<BackGroundFrame>.getSaveInstance ();
        Savedata_OtherSettings value = save.Read<Savedata_OtherSettings> ();
        // Without saved settings, both IDs stay 0 and the request still posts them.
        if (value != null) {
            Debug.Log ("instanceId : {0}, matchingId", LocationEntityBase<Quest>.getInstance ().QuestInstanceID, value.matching_id);
            send_instanceId = LocationEntityBase<Quest>.getInstance ().QuestInstanceID;
            send_matchingId = value.matching_id;
        }
    }
    public override string getMyApiName() {
        return ApiTarget.Name.EndMatching.ToString();
    }
    protected override Dictionary<string, object> getNlibPostParameter() {

        var parameters = new Dictionary<string, object> ();
        parameters.Add ("instance_id", send_instanceId);
        parameters.Add ("matching_id", send_matchingId);

        return parameters;
    }
}
