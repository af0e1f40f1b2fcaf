using System;

/// <summary>
/// The news overlay (from the lobby's telegram button or banner): loads LoginNotice. Closing it
/// runs the given action, or with none removes the overlay.
/// </summary>
public class LLState_LoginNotice : LLState_Base<LoginNotice>
{
	private Action m_callback;

	public LLState_LoginNotice(Action action)
	{
		m_callback = action;
	}

	public override void callNonActive()
	{
		base.callNonActive();
		if (m_callback != null) {
			m_callback();
		} else {
			LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
		}
	}

	public override void OnBackButton()
	{
		QueboxCollection.Que.Add(new QueEntity_Default(() => callNonActive()));
	}
}
