/*
 * An empty subclass of LitJson's JsonData, adding no fields or methods.
 */
using LitJson;

public class JsonData_ReplyRequestFriend : JsonData
{
}
