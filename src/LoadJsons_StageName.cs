/// <summary>
/// The stage table of the quest scene (name, turn limit), Json/LoadJsons_StageName.txt; StageGetter reads its rows.
/// </summary>
public class LoadJsons_StageName : ILoadJsonUserDefault<Stagesetting>
{
	public override string getMyApiName()
	{
		return "StageName";
	}
}
