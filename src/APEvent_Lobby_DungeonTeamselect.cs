/*
 * Drives the dungeon team-selection panel. UI objects register through SetTarget_Teamselect into a
 * static map keyed by objectType, and getListObject reads that map later. The Prev and Entry
 * handlers share a static IsSelected latch, which OnEnable resets, so only the first of those taps
 * after each enable is acted on. Event_Quest_Result chains two queued loaders. It first sends a
 * quest-start request built from the current quest and the first cooper; once that loads, a
 * deferred step sends a quest-end request, logs the result and reloads the owner profile.
 * mIsQuestResultEnd blocks a second run until that chain finishes or fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class APEvent_Lobby_DungeonTeamselect : IAPEvent_Lobby_Dungeon {
    /// <summary>
    /// Guards Event_Quest_Result. It is cleared just before the start request is queued and set
    /// true again on each exit of the callback chain: start error, result error or success.
    /// </summary>
    private bool mIsQuestResultEnd = true;
    /// <summary>
    /// The telegram Parameter has the form "type[,active]". For example, "Label,true" stores the
    /// object under Label, activates it and shows the deck name in its child label.
    /// </summary>
    private void SetTarget_Teamselect(VALVORIASendMessageTelegram args)
    {
        // When currentdata is not a DeckCharacter, a placeholder deck is used so the label always
        // has a name to show.
        DeckCharacter deckCharacter = this.currentdata as DeckCharacter;
        if (deckCharacter == null)
        {
            deckCharacter = new DeckCharacter
            {
                name = "チーム ※チーム選択はサンプルです"
            };
        }
        GameObject gameObject = args.gameObject;
        string[] array = args.Parameter.Split(new char[]
        {
            ','
        });
        // Maps null to an empty string before ToString, so a missing name shows as "" instead of
        // throwing.
        Func<object, string> func = delegate(object _inparam)
        {
            if (_inparam == null)
            {
                _inparam = string.Empty;
            }
            return _inparam.ToString();
        };
        // Registration is last-wins: a second object with the same type replaces the first.
        APEvent_Lobby_DungeonTeamselect.listObject[MyRefretion.parseEnum<APEvent_Lobby_DungeonTeamselect.objectType>(array[0])] = args.gameObject;
        // The active flag is optional. bool.Parse throws when it is present but is not "true" or
        // "false" (case-insensitive).
        if (array.Length > 1)
        {
            args.gameObject.SetActive(bool.Parse(array[1]));
        }
        switch (MyRefretion.parseEnum<APEvent_Lobby_DungeonTeamselect.objectType>(array[0]))
        {
            case APEvent_Lobby_DungeonTeamselect.objectType.Label:
                UILabel componentInChildren = gameObject.GetComponentInChildren<UILabel>();
                componentInChildren.text = func(deckCharacter.name).ToString();
                break;
            // Precondition: Teamselect_Window must be registered before any item, because
            // getListObject returns null for an unregistered type.
            case APEvent_Lobby_DungeonTeamselect.objectType.Teamselect_Item:
                APEvent_Lobby_DungeonTeamselect.getListObject(APEvent_Lobby_DungeonTeamselect.objectType.Teamselect_Window).SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Returns the registered object, or null when nothing is stored for that type.
    /// </summary>
    public static GameObject getListObject(APEvent_Lobby_DungeonTeamselect.objectType type)
    {
        if (APEvent_Lobby_DungeonTeamselect.listObject.ContainsKey(type))
        {
            return APEvent_Lobby_DungeonTeamselect.listObject[type];
        }
        return null;
    }

    /// <summary>
    /// Enum.Parse is case-sensitive and throws for a name that is not an objectType member.
    /// </summary>
    public static GameObject getListObject(string typename)
    {
        APEvent_Lobby_DungeonTeamselect.objectType type = (APEvent_Lobby_DungeonTeamselect.objectType)Enum.Parse(typeof(APEvent_Lobby_DungeonTeamselect.objectType), typename);
        return APEvent_Lobby_DungeonTeamselect.getListObject(type);
    }

    public enum objectType
    {
        Teamselect,
        Teamselect_Window,
        Teamselect_Item,
        Label
    }

    /// <summary>
    /// Static, so every instance shares the same registrations.
    /// </summary>
    private static Dictionary<APEvent_Lobby_DungeonTeamselect.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_DungeonTeamselect.objectType, GameObject>();
    /// <summary>
    /// Latch shared by Event_Select_Prev and Event_Select_Entry; only OnEnable resets it.
    /// </summary>
    private static bool IsSelected = false;
    public QuestListSub quest { get; set; }

    private void Event_Select_Prev()
    {
        if (APEvent_Lobby_DungeonTeamselect.IsSelected)
        {
            return;
        }
        APEvent_Lobby_DungeonTeamselect.IsSelected = true;
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
        APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
    }

    private void OnEnable()
    {
        APEvent_Lobby_DungeonTeamselect.IsSelected = false;
    }

    /// <summary>
    /// Sends the load-confirm message with this component as its argument. The latch keeps a double
    /// tap from sending it twice.
    /// </summary>
    private void Event_Select_Entry()
    {
        if (APEvent_Lobby_DungeonTeamselect.IsSelected)
        {
            return;
        }
        APEvent_Lobby_DungeonTeamselect.IsSelected = true;
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        base.SendMessage(APEvent_Lobby_Dungeon.methodname_Load_Confirm, this);
    }

    private void Event_Quest_Result()
    {
        if (!mIsQuestResultEnd)
        {
            return;
        }
        // At least one cooper must exist. Only the first cooper's gameuserId is sent.
        if (APEvent_Lobby_DungeonCoop.Cooper.Count == 0)
        {
            Debug.LogError("Event_Quest_Result cooper not found!!!");
            return;
        }
        APEvent_Lobby_DungeonCoop aPEvent_Lobby_DungeonCoop = APEvent_Lobby_DungeonCoop.Cooper[0];
        QuestCooper questCooper = aPEvent_Lobby_DungeonCoop.currentdata as QuestCooper;
        // Destroys any earlier start loader and adds a fresh one, so fields from a previous run
        // are not reused.
        LoadJsons_QuestStart loadJsons_QuestStart = LocationEntityBase<Lobby_DungeonTeamselect>.getInstance().GetComponent<LoadJsons_QuestStart>();
        if (loadJsons_QuestStart != null)
        {
            UnityEngine.Object.Destroy(loadJsons_QuestStart);
        }
        loadJsons_QuestStart = LocationEntityBase<Lobby_DungeonTeamselect>.getInstance().gameObject.AddComponent<LoadJsons_QuestStart>();
        // The quest ids are stored as strings, and int.Parse throws on a non-numeric value.
        loadJsons_QuestStart.map_id = int.Parse(APEvent_Lobby_Dungeon.current_questsub.mapId);
        loadJsons_QuestStart.part_id = int.Parse(APEvent_Lobby_Dungeon.current_questsub.partId);
        loadJsons_QuestStart.quest_id = int.Parse(APEvent_Lobby_Dungeon.current_questsub.questId);
        loadJsons_QuestStart.gameUserId = questCooper.gameuserId;
        loadJsons_QuestStart.select_deck = APEvent_Lobby_Dungeon.current_deck;
        // Runs once the start loader reports loaded. It does not send the end request itself but
        // defers it through QueboxCollection.Que.
        Action onCompleted = delegate
        {
            Action ac = delegate()
            {
                LoadJsons_QuestEnd loadJsons_QuestEnd = LocationEntityBase<Lobby_DungeonTeamselect>.getInstance().GetComponent<LoadJsons_QuestEnd>();
                if (loadJsons_QuestEnd != null)
                {
                    UnityEngine.Object.Destroy(loadJsons_QuestEnd);
                }
                // A null start result ends the chain and reopens the guard.
                QuestStartResult questStartResult = LoadJsons_QuestStart.getQuestStartResult();
                if (questStartResult == null)
                {
                    this.mIsQuestResultEnd = true;
                    Debug.LogWarning("******************** Start Error *************************");
                    return;
                }
                loadJsons_QuestEnd = LocationEntityBase<Lobby_DungeonTeamselect>.getInstance().gameObject.AddComponent<LoadJsons_QuestEnd>();
                // The end request is keyed by the instanceId returned from the start result.
                loadJsons_QuestEnd.send_instanceId = questStartResult.instanceId;
                Action action = delegate()
                {
                    // An empty result set ends the chain; otherwise the entry stored under key "0"
                    // is used.
                    Dictionary<string, QuestEndResult> all = ISettingGetter<JsonData_QuestEndDummy, QuestEndResult>.GetAll();
                    if (all.Count == 0)
                    {
                        this.mIsQuestResultEnd = true;
                        Debug.LogWarning("******************** Result Error *************************");
                        return;
                    }
                    QuestEndResult questEndResult = all["0"];
                    Dictionary<string, MstMonster> all2 = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
                    Debug.LogWarning("******************** Result Start *************************");
                    // Logs the exp gain as the new total minus the owner's current exp, for
                    // example 1500 - 1200 gives 300.
                    Debug.LogWarning("exp={0}, money={1}", new object[]
                    {
                        questEndResult.status.exp - ParameterUserProfile.OwnerProfile.exp,
                        questEndResult.status.money
                    });
                    int num = 0;
                    if (questEndResult.commonDropList != null)
                    {
                        foreach (EndQuestResultCommonDropList endQuestResultCommonDropList in questEndResult.commonDropList)
                        {
                            // Drops whose inventoryId is not in the monster master are skipped, so
                            // num counts only matched drops.
                            if (all2.ContainsKey(endQuestResultCommonDropList.inventoryId.ToString()))
                            {
                                MstMonster mstMonster = all2[endQuestResultCommonDropList.inventoryId.ToString()];
                                Debug.LogWarning("{0}: id={1}, rare={2}, name={3}", new object[]
                                {
                                    ++num,
                                    endQuestResultCommonDropList.inventoryId,
                                    mstMonster.chara_rare,
                                    mstMonster.name
                                });
                            }
                        }
                    }
                    // Runs after the exp difference is logged, so that difference uses the value
                    // read before the reload.
                    OwnerProfileManager.Reload();
                    Debug.LogWarning("******************** Result End ***************************");
                    this.mIsQuestResultEnd = true;
                };
                QueboxCollection.createQueboxAndAddQue("callQuestEnd", () => loadJsons_QuestEnd.isLoaded(), action);
            };
            QueboxCollection.Que.Add(new QueEntity_Default(ac), 0.2f, true);
        };
        // Cleared before queuing, so repeat calls are ignored until the chain reopens the guard.
        this.mIsQuestResultEnd = false;
        QueboxCollection.createQueboxAndAddQue("callQuestStart", () => loadJsons_QuestStart.isLoaded(), onCompleted);
    }
}
