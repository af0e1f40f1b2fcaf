/// <summary>
/// The co-op quests (master, Json/LoadJsons_CoopQuestListSub.txt); a room's quest is found by its
/// part and quest ids.
/// </summary>
public class LoadJsons_CoopQuestListSub : ILoadJsonUserDefault<CoopQuestListSub>
{
}
