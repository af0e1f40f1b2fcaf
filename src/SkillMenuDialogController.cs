using UnityEngine;

/// <summary>
/// The skill menu of the battle HUD (skill button): shown over the paused battle, like the
/// battle menu.
/// </summary>
public class SkillMenuDialogController : DialogController
{
	static SkillMenuDialogController mInstance = null;

	void Awake()
	{
		mInstance = this;
	}

	private static void Show(bool isActive)
	{
		if (mInstance == null) { return; }
		mInstance.gameObject.SetActive(isActive);
		SystemBase<BattleSystem>.Instance.ReqPause(isActive);
		SystemBase<BattleSystem>.Instance.IsSkillDialogActive = isActive;
	}

	public static void OpenWindow()
	{
		// Another dialog of the battle is already open.
		if (SystemBase<BattleSystem>.Instance.IsSkillDialogActive) { return; }
		Show(true);
	}

	public static void CloseWindowNoSE()
	{
		Show(false);
	}
}
