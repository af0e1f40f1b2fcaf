using UnityEngine;

/// <summary>
/// The balloon over a story character. Its children are the marks it can show; a story element's
/// balloon attribute names the one to show.
/// </summary>
public class AdvBalloonSettings : MonoBehaviour
{
	/// <summary>
	/// Shows the child named mark and hides the other marks.
	/// </summary>
	public void setMark(string mark)
	{
		foreach (Transform child in transform) {
			child.gameObject.SetActive(child.name == mark);
		}
	}
}
