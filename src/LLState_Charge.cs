/// <summary>
/// The start and end of a stone charge from the battle continue dialog. Neither has a screen of
/// its own: LLState_Purchase.changeState closes the purchase screens for them.
/// </summary>
public class LLState_Charge
{
	public class State_Start
	{
	}

	public class State_End
	{
	}
}
