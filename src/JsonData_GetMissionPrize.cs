/*
 * An empty JsonData subclass; every behavior comes from LitJson's JsonData.
 */
using LitJson;

public class JsonData_GetMissionPrize : JsonData
{
}
