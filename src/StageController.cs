using UnityEngine;

/// <summary>
/// Brightness of the battle stage: dimmed while a skill or an enemy's special move is shown,
/// back to normal after. Requests fade over mFadeTime.
/// </summary>
public class StageController : SystemBase<StageController>
{
	public enum eState
	{
		NORMAL,
		DARK,
	}

	public float mFadeTime = 0.3f;
	public Color mDarkColor = new Color(0.4f, 0.4f, 0.4f, 1f);

	private eState mState = eState.NORMAL;
	private float mRate = 0f;		// 0 = normal, 1 = dark

	public void ReqChange(eState state)
	{
		mState = state;
	}

	void Update()
	{
		float target = mState == eState.DARK ? 1f : 0f;
		if (Mathf.Approximately(mRate, target)) { return; }
		mRate = Mathf.MoveTowards(mRate, target, mFadeTime > 0f ? Time.deltaTime / mFadeTime : 1f);

		Color col = Color.Lerp(Color.white, mDarkColor, mRate);
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
		{
			sprite.color = col;
		}
		foreach (MeshRenderer mesh in GetComponentsInChildren<MeshRenderer>(true))
		{
			if (mesh.material != null) { mesh.material.color = col; }
		}
	}
}
