using System;

/// <summary>
/// The maintenance notice (any server call answered 11000): loads ServerMaintenance over the
/// current screen; closing it removes the notice and runs next (back to the title).
/// </summary>
public class LLState_ServerMaintenance : LLState_Base<ServerMaintenance>
{
	private Action next;

	public LLState_ServerMaintenance(Action next)
	{
		this.next = next;
	}

	public override void callNonActive()
	{
		base.callNonActive();
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
		if (next != null) {
			next();
		}
	}

	public override void OnBackButton()
	{
		QueboxCollection.Que.Add(new QueEntity_Default(() => callNonActive()));
	}
}
