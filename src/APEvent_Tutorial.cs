/*
 * Handles tutorial dialog buttons: name entry OK/Yes/No, picking one of three characters, and
 * confirming or rejecting the chosen protagonist. Each press is forwarded to the controller
 * returned by that dialog class's getInstance. The character choices and the protagonist Yes play
 * the accept sound effect before forwarding, and the protagonist No plays the cancel sound.
 * Activity is gated by a static predicate shared by all instances, which defaults to true while
 * the pause toggle is off. The pause event flips that toggle and the pause panel together.
 */
using System;

using UnityEngine;
using System.Xml.Serialization;
using MessagePack;


public class APEvent_Tutorial : AttachPrefabEvent_Base
{
	/// <summary>
	/// The default reads the pause flag at call time, so it follows later toggles without being
	/// reassigned.
	/// </summary>
	static readonly Func<bool> _isactive_default = ()=> (_Event_Button_Pause == false);
	static bool _Event_Button_Pause = false;
	static Func<bool> _isactive = null;

	//
	//DecideNameDialog
	//
	/// <summary>
	/// 名前決定ダイアログのOKボタンクリック
	/// </summary>
	public void Event_DecideNameDialog_OK() {
		Debug.Log("Event_DecideNameDialog_OK : Call -----------------------------");
		DecideNameDialogController dc = DecideNameDialogController.getInstance();

		// The name dialog presses play no sound here, unlike the character dialogs below.
		dc.PushOKButton();
	}
	public void Event_DecideNameDialog_Yes() {
		Debug.Log("Event_DecideNameDialog_Yes : Call -----------------------------");
		DecideNameDialogController dc = DecideNameDialogController.getInstance();

		dc.PushYesButton();
	}
	public void Event_DecideNameDialog_No() {
		Debug.Log("Event_DecideNameDialog_No : Call -----------------------------");
		DecideNameDialogController dc = DecideNameDialogController.getInstance();

		dc.PushNoButton();
	}

	//
	//CharacterSelectDialog
	//

	/// <summary>
	/// キャラクター選択ダイアログのキャラ１ボタンクリックイベント
	/// </summary>
	public void Event_CharacterSelectDialog_SelectChar1() {
		Debug.Log("Event_CharacterSelectDialog_SelectChar1 : Call -----------------------------");

		AudioManager2.Instance.ReqSE ("se_Accept");

		CharacterSelectDialogController cdc = CharacterSelectDialogController.getInstance();
		cdc.PushChar1Button();
	}

	public void Event_CharacterSelectDialog_SelectChar2() {
		Debug.Log("Event_CharacterSelectDialog_SelectChar2 : Call -----------------------------");

		AudioManager2.Instance.ReqSE ("se_Accept");

		CharacterSelectDialogController cdc = CharacterSelectDialogController.getInstance();
		cdc.PushChar2Button();
	}

	public void Event_CharacterSelectDialog_SelectChar3() {
		Debug.Log("Event_CharacterSelectDialog_SelectChar3 : Call -----------------------------");

		AudioManager2.Instance.ReqSE ("se_Accept");
		CharacterSelectDialogController cdc = CharacterSelectDialogController.getInstance();
		cdc.PushChar3Button();
	}


	//
	//DecideCharacterDialog
	//

	/// <summary>
	/// 主人公決定ダイアログのYesボタンクリックイベント
	/// </summary>
	public void Event_DecideCharacterDialog_Yes() {
		Debug.Log("Event_DecideCharacterDialog_Yes : Call -----------------------------");

		AudioManager2.Instance.ReqSE ("se_Accept");

		DecideCharacterDialogController dc = DecideCharacterDialogController.getInstance();
		dc.PushYesButton();
	}
	public void Event_DecideCharacterDialog_No() {
		Debug.Log("Event_DecideCharacterDialog_No : Call -----------------------------");

		AudioManager2.Instance.ReqSE ("se_Cancel");

		DecideCharacterDialogController dc = DecideCharacterDialogController.getInstance();
		dc.PushNoButton();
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
			// Forcing inactive stores a new always-false predicate, and setMethod_IsActive(true)
			// restores the shared default.
			isactive = ()=> false;
		}
	}

	private static Func<bool> isactive
	{
		// The null check installs the default on first use, and assigning null through the setter
		// makes the next read reinstall it.
		get { return _isactive ?? (_isactive = _isactive_default); }
		set { _isactive = value; }
	}

	//ポーズダイアログ開くボタンイベント
	private void	Event_Button_Pause()
	{
		const bool fFlgAction = true;

		//アクティブ切り替え
		_Event_Button_Pause = !_Event_Button_Pause;
		PausePanelController.getInstance().setActive(_Event_Button_Pause == fFlgAction);
	}


}
