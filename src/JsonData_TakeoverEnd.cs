using LitJson;

/// <summary>
/// Table type of the takeover's end (LoadJsons_TakeoverEnd); its row is TakeOverEnd.
/// </summary>
public class JsonData_TakeoverEnd : JsonData
{
}
