using UnityEngine;

/// <summary>
/// The active-skill panel of the battle HUD: opens for the leader, sub-leader or friend, shows
/// that character's active skill, and on "use" plays the cut-in (mActiveSkillCutin) and hands
/// the character to BattleSystem's PL_ACTIVESKILL step. A skill can be used once per battle.
/// </summary>
public class ActiveSkillController : SystemBase<ActiveSkillController>
{
	public enum ePanel
	{
		LEADER,
		SUB,
		FRIEND,
	}

	/// <summary>The panel shown while open (child "window" by default).</summary>
	public GameObject mWindow;
	/// <summary>The cut-in played when a skill is used (child "cutin" by default).</summary>
	public GameObject mActiveSkillCutin;

	public bool mIsActiveSkillWindow = false;
	/// <summary>Seconds in which skill input is still blocked after a skill.</summary>
	public float InputWaitTime = 0f;

	private ePanel mPanel = ePanel.LEADER;

	void Awake()
	{
		if (mWindow == null)
		{
			Transform t = transform.Find("window");
			mWindow = t != null ? t.gameObject : null;
		}
		if (mActiveSkillCutin == null)
		{
			Transform t = transform.Find("cutin");
			mActiveSkillCutin = t != null ? t.gameObject : null;
		}
	}

	void Update()
	{
		if (InputWaitTime > 0f)
		{
			InputWaitTime -= Time.deltaTime;
		}
	}

	private AppCharacter GetChr(ePanel panel)
	{
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		switch (panel)
		{
		case ePanel.SUB:	return battle.mSubLeaderChr;
		case ePanel.FRIEND:	return battle.mFriendChr;
		default:			return battle.mLeaderChr;
		}
	}

	/// <summary>Shows which of the three characters still have their skill.</summary>
	public void ActiveSkillPanelSetting()
	{
		foreach (ePanel panel in System.Enum.GetValues(typeof(ePanel)))
		{
			AppCharacter chr = GetChr(panel);
			Transform button = transform.Find("button_" + panel.ToString().ToLower());
			if (button != null)
			{
				button.gameObject.SetActive(chr != null && !chr.mIsUseACSkill && !string.IsNullOrEmpty(chr.mACSkillName));
			}
		}
	}

	public void ReqInAnim(ePanel panel)
	{
		AppCharacter chr = GetChr(panel);
		if (chr == null || InputWaitTime > 0f) { return; }
		mPanel = panel;
		mIsActiveSkillWindow = true;
		if (mWindow != null)
		{
			mWindow.SetActive(true);
			SetLabel("Label_name", chr.mACSkillName);
			SetLabel("Label_text", chr.mACSkillText);
			Transform use = mWindow.transform.Find("use_btn");
			if (use != null) { use.gameObject.SetActive(!chr.mIsUseACSkill); }
		}
	}

	public void ReqOutAnim()
	{
		if (!mIsActiveSkillWindow) { return; }
		mIsActiveSkillWindow = false;
		if (mWindow != null) { mWindow.SetActive(false); }
	}

	/// <summary>Uses the open panel's skill, if it is still unused, during the player's turn.</summary>
	public void ActiveSkillExec()
	{
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		AppCharacter chr = GetChr(mPanel);
		if (!mIsActiveSkillWindow || chr == null || chr.mIsUseACSkill) { return; }
		if (battle.MainStep != BattleSystem.eMSTEP.GAME_PLAY) { return; }

		ReqOutAnim();
		chr.mIsUseACSkill = true;
		battle.mActiveSkillExecChr = chr;
		if (mActiveSkillCutin != null)
		{
			mActiveSkillCutin.SetActive(true);
			Animation anim = mActiveSkillCutin.GetComponent<Animation>();
			if (anim != null) { anim.Play(); }
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_skill_02", null);
		battle.OrderMainStep = BattleSystem.eMSTEP.PL_ACTIVESKILL;
		// The battle tutorial moves on once the skill is used.
		battle.SetActiveSkillInputTutorial(1);
		ActiveSkillPanelSetting();
	}

	private void SetLabel(string path, string text)
	{
		Transform t = mWindow.transform.Find(path);
		UILabel label = t != null ? t.GetComponent<UILabel>() : null;
		if (label != null) { label.text = text; }
	}
}
