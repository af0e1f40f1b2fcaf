/*
 * A LitJson JsonData subclass with no members of its own.
 */
using LitJson;

public class JsonData_GetFriendList : JsonData
{
}
