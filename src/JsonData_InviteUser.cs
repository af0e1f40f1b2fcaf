/*
 * Derives from LitJson's JsonData and declares no members of its own.
 */
using LitJson;

public class JsonData_InviteUser : JsonData
{
}
