/*
 * A LitJson JsonData subclass that declares no fields, methods or constructors.
 */
using LitJson;

public class JsonData_SearchUserFromUid : JsonData
{
}
