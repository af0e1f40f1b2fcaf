/// <summary>
/// Where the stamina dialog takes the purchase flow back when it ends: no screen of its own, so
/// LLState_Purchase.changeState closes the purchase screens for it.
/// </summary>
public class LLState_Purchase_Staminadrink
{
}
