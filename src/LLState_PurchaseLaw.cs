/// <summary>
/// The legal notice of the purchase screens, over the product list.
/// </summary>
public class LLState_PurchaseLaw : LLState_PurchaseChild<PurchaseLaw>
{
}
