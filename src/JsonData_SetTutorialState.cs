using LitJson;

/// <summary>
/// Table type of SetTutorialState (LoadJsons_SetTutorialState), whose reply has no rows.
/// </summary>
public class JsonData_SetTutorialState : JsonData
{
}
