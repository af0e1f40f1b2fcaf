/// <summary>
/// The co-op parts (master, Json/LoadJsons_CoopQuestList.txt), keyed by part id; the room list
/// shows a room's part name from it.
/// </summary>
public class LoadJsons_CoopQuestList : ILoadJsonUserDefault<CoopQuestList>
{
}
