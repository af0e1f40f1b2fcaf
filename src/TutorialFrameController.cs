using UnityEngine;

/// <summary>
/// The highlight frames of the battle tutorial's UI (APEvent_TutorialBattleUI): part n is the child
/// "part_nn". Hiding the controller's object hides them all.
/// </summary>
public class TutorialFrameController : SystemBase<TutorialFrameController>
{
	/// <summary>
	/// Shows or hides part index; with only set the other parts are hidden.
	/// </summary>
	public void SetActive(int index, bool active, bool only)
	{
		gameObject.SetActive(true);
		string name = string.Format("part_{0:D2}", index);
		foreach (Transform child in transform) {
			if (child.name == name) {
				child.gameObject.SetActive(active);
			} else if (only) {
				child.gameObject.SetActive(false);
			}
		}
	}
}
