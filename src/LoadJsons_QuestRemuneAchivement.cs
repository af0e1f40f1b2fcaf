/// <summary>
/// Local master of the achievement rewards of one category, Json/LoadJsons_QuestRemuneAchivement_&lt;index:d3&gt;.txt.
/// </summary>
public class LoadJsons_QuestRemuneAchivement : ILoadJsonUserDefault<QuestRemuneAchivement>
{
	private static readonly string file_format = "{0}_{1:d3}";

	/// <summary>
	/// The category index the table was loaded for; a different current category reloads it.
	/// </summary>
	public string request;

	public override string getMyApiName() {
		request = APEvent_Lobby_Dungeon.current_categ.index;
		return string.Format(file_format, base.getMyApiName(), string.IsNullOrEmpty(request) ? 1 : int.Parse(request));
	}
}
