using LitJson;

/// <summary>
/// Key of the gacha list loader; the rows are Gachasetting.
/// </summary>
public class JsonData_Gachasetting : JsonData
{
}
