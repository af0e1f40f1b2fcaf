using LitJson;

/// <summary>
/// Key of the present claim loader; its reply is kept whole.
/// </summary>
public class JsonData_ReceiptPresent : JsonData
{
}
