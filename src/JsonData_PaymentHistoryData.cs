using LitJson;

/// <summary>
/// Key of the payment history loader; the rows are PaymentHistoryData.
/// </summary>
public class JsonData_PaymentHistoryData : JsonData
{
}
