using UnityEngine;

/// <summary>
/// The highlight frames of the battle tutorial, on the battle's tutorial frame prefab: frame n is
/// the child "frame_nn". Showing a frame hides the others.
/// </summary>
public class TutorialFrameControllerGame : SystemBase<TutorialFrameControllerGame>
{
	public void SetActive(int index, bool active)
	{
		string name = string.Format("frame_{0:D2}", index);
		foreach (Transform child in transform) {
			if (child.name == name) {
				child.gameObject.SetActive(active);
			} else if (active) {
				child.gameObject.SetActive(false);
			}
		}
	}
}
