using UnityEngine;

/// <summary>
/// The fever ("assassination") panel of the battle HUD: opens during the player's turn, and
/// "execute" starts fever time when the gauge holds at least one use (mFeverPointUse).
/// </summary>
public class FeverPanelController : SystemBase<FeverPanelController>
{
	/// <summary>The panel shown while open (child "window" by default).</summary>
	public GameObject mWindow;
	public bool mIsAssasinationPanel = false;

	void Awake()
	{
		if (mWindow == null)
		{
			Transform t = transform.Find("window");
			mWindow = t != null ? t.gameObject : null;
		}
	}

	public void ReqInAnim()
	{
		if (mIsAssasinationPanel) { return; }
		mIsAssasinationPanel = true;
		if (mWindow != null) { mWindow.SetActive(true); }
	}

	public void ReqOutAnim()
	{
		if (!mIsAssasinationPanel) { return; }
		mIsAssasinationPanel = false;
		if (mWindow != null) { mWindow.SetActive(false); }
	}

	public void AssasinationExec()
	{
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		if (!mIsAssasinationPanel || battle.bFeverTime) { return; }
		if (battle.mFeverPoint < battle.mFeverPointUse) { return; }
		ReqOutAnim();
		battle.StartFeverTime();
	}
}
