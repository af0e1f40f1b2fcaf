/// <summary>
/// Declares no members; all of its behaviour comes from AttachPrefabEvent_Base.
/// </summary>
public class APEvent_QuestStatus : AttachPrefabEvent_Base {
}
