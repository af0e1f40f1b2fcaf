using UnityEngine;

/// <summary>
/// The screen change between waves (blocks): ChangeIn covers the field, ChangeOut uncovers it;
/// IsChangeEnd tells when the running change has finished. The cover can show a warning
/// (child "warning") when a boss comes next.
/// </summary>
public class SceneChangeController : SystemBase<SceneChangeController>
{
	public float mChangeTime = 0.5f;

	private TweenAlpha mTween;

	public void ChangeIn()
	{
		gameObject.SetActive(true);
		mTween = TweenAlpha.Begin(gameObject, mChangeTime, 1f);
	}

	public void ChangeOut()
	{
		mTween = TweenAlpha.Begin(gameObject, mChangeTime, 0f);
	}

	public bool IsChangeEnd()
	{
		return mTween == null || !mTween.enabled;
	}

	public void SetWarningEnable(bool flag)
	{
		Transform warning = transform.Find("warning");
		if (warning != null)
		{
			warning.gameObject.SetActive(flag);
		}
	}
}
