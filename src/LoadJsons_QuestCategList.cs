/// <summary>
/// Local master loader of the quest categories (chapters), Json/LoadJsons_QuestCategList.txt.
/// </summary>
public class LoadJsons_QuestCategList : ILoadJsonUserDefault<QuestCategList> {
}
