/*
 * Handles taps on the battle tutorial: a window tap is passed to TutorialWindowController, and two
 * frame events step through the break-shot demo. Part 02 darkens the stage, sets the battle
 * system's skill-dialog guard and shows the break-shot dialog before showing the tutorial frame.
 * Part 03 moves the battle to the break-shot demo wait step, clears the guard, hides that dialog
 * and hides the tutorial frame. Activity uses the same static, pause-driven predicate as the other
 * prefab event classes.
 */
using System;

using UnityEngine;
using System.Xml.Serialization;
using MessagePack;


public class APEvent_TutorialBattleUI : AttachPrefabEvent_Base
{
	static readonly Func<bool> _isactive_default = ()=> (_Event_Button_Pause == false);
	static bool _Event_Button_Pause = false;
	static Func<bool> _isactive = null;

	public void Event_TutorialWindow_Tap()
	{
		Debug.Log("Event_TutorialWindow_Tap : Call -----------------------------");
		TutorialWindowController tool = SystemBase<TutorialWindowController>.Instance;

		tool.TapEvent();
	}

	public void Event_TutorialFrame_Part02()
	{
		Debug.Log("Event_TutorialFrame_Part02 : Call -----------------------------");

		AudioManager2.Instance.ReqSE ("se_Accept");

		//ステージを暗くする
		SystemBase<BattleSystem>.Instance.ChangeStageDark ();

		//Brek!!表示スキルのガード
		SystemBase<BattleSystem>.Instance.IsSkillDialogActive = true;

		//Boost表示
		BreakShotDialogController.setActive ();


		TutorialFrameController tool = SystemBase<TutorialFrameController>.Instance;
		tool.SetActive (2, true, true);
	}

	public void Event_TutorialFrame_Part03()
	{
		Debug.Log("Event_TutorialFrame_Part03 : Call -----------------------------");

		// Part 03 undoes what Part 02 set: the skill-dialog guard is cleared and the break-shot
		// dialog is hidden.
		SystemBase<BattleSystem>.Instance.OrderMainStep = BattleSystem.eMSTEP.BREAKSHOT_DEMO_WAIT;

		//Brek!!表示スキルのガード（解除）
		SystemBase<BattleSystem>.Instance.IsSkillDialogActive = false;

		//Boost表示を非表示にする
		BreakShotDialogController.getInstance().gameObject.SetActive (false);


		AudioManager2.Instance.ReqSE ("se_Accept");

		TutorialFrameController tool = SystemBase<TutorialFrameController>.Instance;
		tool.gameObject.SetActive (false);
	}


	//
	//Attach name active control
	//
	protected override void PreAction()
	{
		base.PreAction();
	}

	protected override void PostAction()
	{
		base.PostAction();
	}

	protected override bool IsActive()
	{
		//アクティブ
		return isactive();
	}

	public static void setMethod_IsActive( Func<bool> func)
	{
		isactive = func;
	}

	public static void setMethod_IsActive(bool bl)
	{
		if (bl == true) {
			isactive = _isactive_default;
		} else {
			isactive = ()=> false;
		}
	}

	private static Func<bool> isactive
	{
		get { return _isactive ?? (_isactive = _isactive_default); }
		set { _isactive = value; }
	}

	//ポーズダイアログ開くボタンイベント
	private void	Event_Button_Pause()
	{
		const bool fFlgAction = true;

		//アクティブ切り替え
		_Event_Button_Pause = !_Event_Button_Pause;
		// The panel is shown exactly when the flag is true after toggling.
		PausePanelController.getInstance().setActive(_Event_Button_Pause == fFlgAction);
	}
}
