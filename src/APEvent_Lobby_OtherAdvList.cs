/*
 * Selecting a scenario list entry plays the accept sound, switches to the sub-list state and
 * passes the entry's index and name to the sub-list screen through static fields.
 */
using System;
using System.Linq;

internal class APEvent_Lobby_OtherAdvList : APEvent_Lobby_ChildBase {
    public string index;
    public string name;

    protected override Type backState()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
        return typeof(LLState_Lobby_Other);
    }

    public void Event_Select_AdvSubList()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        changeState(typeof(LLState_Lobby_OtherAdvSubList));
        VALVORIAOtherAdvSubList.index = index;
        Lobby_OtherAdvSubListTitle.titlename = name;
    }

    public static bool CheckAdvList(int eventId)
    {
        SaveGameList<VSequenceLog, VSequenceLogSaveJsonData> save = SaveGameList<VSequenceLog, VSequenceLogSaveJsonData>.read();
        // Returns true when no saved sequence log entry has this id with show set, for example
        // when the id is not in the log at all.
        if (save.list.Where(c => (c.id == eventId && c.show == true)).Count() == 0)
        {
            return true;
        }
        return false;
    }
}
