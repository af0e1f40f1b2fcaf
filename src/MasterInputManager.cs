using UnityEngine;

/// <summary>
/// Hands the back key to the states on screen: the main state and every additive state get
/// OnBackButton when it is pressed.
/// </summary>
public class MasterInputManager : MonoBehaviour
{
	void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape)) return;
		var frame = LocationEntityBase<BackGroundFrame>.getInstance();
		if (frame == null) return;
		if (frame.state != null)
		{
			frame.state.OnBackButton();
		}
		foreach (var additive in frame.additive_state_collect.ToArray())
		{
			additive.OnBackButton();
		}
	}
}
