/// <summary>
/// The purchase history, in place of the product list.
/// </summary>
public class LLState_PurchaseHistory : LLState_PurchaseChild<PurchaseHistory>
{
}
