/*
 * Derives from JsonData with an empty body; nothing is added or overridden.
 */
using LitJson;

public class JsonData_RequestFriend : JsonData
{
}
