using LitJson;

public class MstDefinesGetter : ISettingGetter<JsonData, MstDefines>
{
	/// <summary>
	/// The "common" row; an empty MstDefines before the master is loaded.
	/// </summary>
	public static MstDefines GetCommon()
	{
		return table("common");
	}
}
