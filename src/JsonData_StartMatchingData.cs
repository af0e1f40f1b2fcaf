/// <summary>
/// Subclass of LitJson's JsonData that adds no members, and whose constructor does nothing.
/// </summary>
public class JsonData_StartMatchingData : LitJson.JsonData
{
    public JsonData_StartMatchingData()
    {

    }
}
