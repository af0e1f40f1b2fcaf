/*
 * Adds nothing to LitJson's JsonData; LoadJsons_FriendRelease takes it as first type argument.
 */
using LitJson;

public class JsonData_FriendRelease : JsonData
{
}
