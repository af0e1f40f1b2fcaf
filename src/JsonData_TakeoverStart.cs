using LitJson;

/// <summary>
/// Table type of the transfer ID issue (LoadJsons_TakeoverStart); its row is TakeoverStart.
/// </summary>
public class JsonData_TakeoverStart : JsonData
{
}
