/// <summary>
/// The product list of the purchase flow, shown once the age is chosen.
/// </summary>
public class LLState_PurchaseSelectProduct : LLState_PurchaseChild<PurchaseSelectProduct>
{
}
