using UnityEngine;

/// <summary>
/// The pause panel: shown while the game is paused from the pause button; while a battle runs,
/// showing it pauses the battle and hiding it resumes.
/// </summary>
public class PausePanelController : MonoBehaviour
{
	static PausePanelController mInstance = null;

	public static PausePanelController getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (mInstance == this) { mInstance = null; }
	}

	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if (SystemBase<BattleSystem>.Instance != null)
		{
			SystemBase<BattleSystem>.Instance.ReqPause(isActive);
		}
	}
}
