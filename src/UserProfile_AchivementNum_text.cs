using UnityEngine;

/// <summary>
/// The label bound as "num_achievement". The profile carries no achievement count, so, like the
/// notice counters, it is bound and left empty.
/// </summary>
public class UserProfile_AchivementNum_text : UserProfile_Base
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
