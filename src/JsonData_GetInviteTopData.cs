/*
 * Subclasses LitJson's JsonData without adding fields, methods or constructors.
 */
using LitJson;

public class JsonData_GetInviteTopData : JsonData
{
}
