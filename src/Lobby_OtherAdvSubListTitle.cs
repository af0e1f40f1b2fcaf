using UnityEngine;

/// <summary>
/// The title label of the story replay list: shows the chapter name chosen on the adventure list.
/// </summary>
public class Lobby_OtherAdvSubListTitle : MonoBehaviour
{
	/// <summary>
	/// Set by APEvent_Lobby_OtherAdvList when a chapter is chosen.
	/// </summary>
	public static string titlename;

	private void OnEnable()
	{
		var label = GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = titlename;
		}
	}
}
