/// <summary>
/// The purchase history, over the product list.
/// </summary>
public class LLState_PurchaseHistory : LLState_PurchaseChild<PurchaseHistory>
{
}
