/// <summary>
/// A state that can be asked for as the next or an additive state; every LLState_Base is one.
/// </summary>
public abstract class ILocationLoaderOnStateCallable : ILocationLoaderOnState
{
}
