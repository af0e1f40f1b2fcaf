/*
 * Shows the break-impact confirmation dialog during battle and wires its two answers. setActive
 * must run first. It shows the object, finds the window and button transforms, registers the
 * accept and decline actions in the callbacks table under selector.yes and selector.no, and sets
 * the prompt label. Accepting moves BattleSystem to the break-shot demo wait step, and declining
 * returns the stage to normal. Both callbacks and closeWindow clear IsSkillDialogActive and hide
 * the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakShotDialogController : DialogController
{
	private static Transform mSkillWindow = null;
	private static Transform mUseBtn = null;
	private static BreakShotDialogController mInstance = null;

	public static BreakShotDialogController getInstance()
	{
		return mInstance;
	}

	public static void BreakShotActionYes()
	{
	}

	public static void BreakShotActionNo()
	{
		if(mInstance == null){ return; }
		// Reads the action that CreateActionNo stored, so it declines only after setActive has
		// run.
		var action = mInstance.callbacks[selector.no];
		if(action != null){ action(); }
	}

	// Use this for initialization
	void Awake()
	{
		mInstance = this;
	}
	
	// Use this for initialization
	void Start() {
	}

	
	public static void setActive()
	{
		if(mInstance == null){ return; }

		mInstance.gameObject.SetActive(true);

		// mUseBtn must be set before the two Create methods and the label lookup, because all of
		// them read it.
		mSkillWindow = mInstance.gameObject.transform.Find("UI_layout_break_triggered");
		mUseBtn = mSkillWindow.Find("in_use_btn");
		CreateActionYes();
		CreateActionNo();

		var detailLabel = mUseBtn.Find("skill_breakdown").GetComponent<UILabel>();
		detailLabel.text = string.Format("{0}","ブレイクインパクトを使用しますか？");
	}

	private static void CreateActionYes()
	{
		System.Action action04 = () =>
		{
			// Setting OrderMainStep hands the flow to the break-shot demo. After that the dialog
			// only hides itself and plays the accept sound.
			BattleSystem.Instance.OrderMainStep = BattleSystem.eMSTEP.BREAKSHOT_DEMO_WAIT;
			BattleSystem.Instance.IsSkillDialogActive = false;
			
			mInstance.gameObject.SetActive(false);
			
			AudioManager2.Instance.ReqSE("se_Accept",null);
		};

		var arg = new	Dictionary<selector,Customize>(){
			{selector.yes,new Customize{
					action = action04,
					text = mUseBtn.Find("use_btn/Label").GetComponent<UILabel>().text
				}
			}
		};
		
		
		// Assignment replaces any earlier yes action, so reopening the dialog rebinds it rather
		// than adding a second one.
		mInstance.callbacks[selector.yes] = arg[selector.yes].action;	
	}


	private static void CreateActionNo()
	{
		System.Action action00 = () =>
		{
			BattleSystem.Instance.ChangeStageNormal();
			BattleSystem.Instance.IsSkillDialogActive = false;

			mInstance.gameObject.SetActive(false);

			AudioManager2.Instance.ReqSE("se_Accept",null);
		};

		var arg = new	Dictionary<selector,Customize>(){
			{selector.no,new Customize{
					action = action00,
					text = mUseBtn.Find("not_use_btn/Label").GetComponent<UILabel>().text
				}
			}
		};
		
		
		mInstance.callbacks[selector.no] = arg[selector.no].action;
	}
	
	
	public static void closeWindow()
	{
		if(mInstance == null){ return; }

		// ChangeStageNormal is skipped while the bit tested in PlChr1_Ctrl.mEt2F is set. The skill
		// flag is cleared and the dialog is hidden either way.
		if (!Utility.tstFLAG(BattleSystem.Instance.PlChr1_Ctrl.mEt2F, 16777216u)) {
			BattleSystem.Instance.ChangeStageNormal();
		}
		BattleSystem.Instance.IsSkillDialogActive = false;
		
		mInstance.gameObject.SetActive(false);
	}
	
	private void Initialize()
	{
		dialoginstance.SetActive(false);
	}
}
