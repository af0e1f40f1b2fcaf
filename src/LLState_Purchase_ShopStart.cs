/// <summary>
/// The first screen of the purchase flow: the age check.
/// </summary>
public class LLState_Purchase_ShopStart : LLState_PurchaseChild<PurchaseConfirmAge>
{
}
