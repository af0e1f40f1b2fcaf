using UnityEngine;

/// <summary>
/// The tutorial's skip button: a tap on the object carrying it asks for the rest of the tutorial
/// to be skipped; the draw and the character choice then end the tutorial instead of starting the
/// first story.
/// </summary>
public class TutorialSkipController : MonoBehaviour
{
	public static bool IsSkip { get; private set; }

	void OnClick()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		IsSkip = true;
	}
}
