/// <summary>
/// An empty class deriving from nothing but object, with no members.
/// </summary>
public class JsonData_GetResourceDownloadSignedUrl
{
}
