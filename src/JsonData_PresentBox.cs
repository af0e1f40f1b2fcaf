using System.Collections.Generic;
using LitJson;

/// <summary>
/// Key of the present box loader; GetAll gives its presents, by row.
/// </summary>
public class JsonData_PresentBox : JsonData
{
	/// <summary>A new table of the presents loaded, so the caller may remove from it.</summary>
	public static Dictionary<string, PresentBoxData> GetAll()
	{
		return ISettingGetter<JsonData_PresentBox, PresentBoxData>.GetAll();
	}
}
