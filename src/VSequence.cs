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
}
