using UnityEngine;

/// <summary>
/// A full-screen cover under BackGroundFrame: FadeStart(true) fades it in (the screen goes
/// dark), FadeStart(false) fades it out again.
/// </summary>
public class SimpleFader : MonoBehaviour
{
	public float mFadeTime = 0.5f;

	public void FadeStart(bool b)
	{
		TweenAlpha.Begin(gameObject, mFadeTime, b ? 1f : 0f);
	}
}
