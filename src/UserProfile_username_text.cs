using UnityEngine;

/// <summary>
/// The player's name on a header label bound as "username_text".
/// </summary>
public class UserProfile_username_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
		if (viewlabel != null)
		{
			viewlabel.text = profile.nickname;
		}
	}
}
