using UnityEngine;

/// <summary>
/// The yes/no dialog of the skill selection; either answer closes it and the battle goes on.
/// </summary>
public class SkillDialogController : DialogController
{
	static SkillDialogController mInstance = null;

	void Awake()
	{
		mInstance = this;
	}

	private static void Close()
	{
		if (mInstance != null) { mInstance.gameObject.SetActive(false); }
		SystemBase<BattleSystem>.Instance.IsSkillDialogActive = false;
		SystemBase<BattleSystem>.Instance.ReqPause(false);
	}

	public static void SkillActionYes()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		Close();
	}

	public static void SkillActionNo()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		Close();
	}
}
