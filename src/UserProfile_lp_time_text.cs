using UnityEngine;

/// <summary>
/// The label bound as "lp_time_text". The profile carries no stamina recovery time, so, like the
/// notice counters, it is bound and left empty.
/// </summary>
public class UserProfile_lp_time_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
	}
}
