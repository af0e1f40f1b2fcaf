/*
 * An empty JsonData subclass; all its behavior is LitJson's JsonData.
 */
using LitJson;

public class JsonData_MissionDetail : JsonData
{
}
