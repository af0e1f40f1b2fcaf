using LitJson;

/// <summary>
/// Key of the payment product list loader; its reply holds one MstPaymentProduct row.
/// </summary>
public class JsonData_MstPaymentProduct : JsonData
{
}
