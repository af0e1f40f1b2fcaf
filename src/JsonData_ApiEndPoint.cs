/// <summary>
/// An empty class with no base type, fields or methods.
/// </summary>
public class JsonData_ApiEndPoint
{
}
