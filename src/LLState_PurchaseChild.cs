using UnityEngine;

/// <summary>
/// A screen of the purchase flow, shown over the Purchase location as an additive state; the
/// LLState_Purchase changes them.
/// </summary>
public abstract class LLState_PurchaseChild<T> : LLState_Base<T> where T : LocationEntityBase<T>
{
}
