using UnityEngine;

/// <summary>
/// The information line of the background frame: screens without a view of their own (login
/// check, account creation) put a message there. It stays up while anything is loading and is
/// cleared once nothing is.
/// </summary>
public class InformationController : MonoBehaviour
{
	private static InformationController instance;

	private UILabel label;
	private bool isShown = false;

	void Awake()
	{
		instance = this;
		label = GetComponentInChildren<UILabel>();
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// Shows the message; without an information line in the frame it is only logged.
	/// </summary>
	public static void setActive(string message)
	{
		Debug.Log("information: {0}", message);
		if (instance == null || instance.label == null) {
			return;
		}
		instance.label.text = message;
		instance.isShown = true;
	}

	void Update()
	{
		if (isShown && !LoadBase.isLoading()) {
			label.text = string.Empty;
			isShown = false;
		}
	}
}
