using UnityEngine;
using System.Collections.Generic;


public class VSequence : LocationDefault<VSequence>
{
    public Dictionary<string, GameObject> characters = new Dictionary<string, GameObject>();

    /// <summary>
    /// The event id is zero-padded to seven digits, so 102103 gives the suffix "_0102103".
    /// </summary>
    public static readonly string name_format = "{0}_{1:d7}";

    public static string parseEventIdFromQuest(QuestCheckTelegram param) {
        return VSequence.parseEventIdFromQuest(param.mapid, param.partid, param.questid, param.onclear);
    }
    public static string parseEventIdFromQuest(int mapid, int partid, int questid, bool onclear) {
        // Example: map 1, part 2, quest 3 cleared gives "01" + "02" + "103" = "0102103".
        return string.Format("{0:00}{1:00}{2:000}", mapid, partid, onclear ? (questid + 100) : questid);
    }
    public int eventid { get; set; }
    public override string AutoComponentName() {
        Debug.Log("AutoComponentName ...{0}", string.Format(VSequence.name_format, base.AutoComponentName(), this.eventid));
        return string.Format(VSequence.name_format, base.AutoComponentName(), this.eventid);
    }

    public override void setMessageTable() {
    }

    /// <summary>
    /// Runs when the sequence's configuration could not be loaded, so the state can still end the
    /// sequence and move on.
    /// </summary>
    public System.Action OnMissingConfig = () => {};

    /// <summary>
    /// The sequence's steps are built by VALVORIASequence, which plays them one after another.
    /// </summary>
    public override void AutoComponentPostAction() {
        LoadPrefabs steps = GetComponentInChildren<LoadPrefabs>();
        if (steps != null) {
            steps.decorator = typeof(VALVORIASequence).ToString();
        }
        APEvent_VSequence_UI.sequencer = null;
        base.AutoComponentPostAction();
        if (LoaderAttatch.getConfigData(AutoComponentName()) == null) {
            OnMissingConfig();
        }
    }
}
