using LitJson;

/// <summary>
/// Key of the draw loader; its reply holds one GachaMainResult row.
/// </summary>
public class JsonData_GachaMain : JsonData
{
}
