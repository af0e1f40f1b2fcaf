/*
 * Forwards quest-result dialog buttons (level up, chapter clear, friend request, repeat item) to
 * static actions on their dialog controllers. Whether the prefab is active is decided by a static
 * predicate shared by every instance. The predicate defaults to true while the pause toggle is
 * off, and callers can swap in their own function or force it off. Toggling pause flips the shared
 * flag and shows or hides the pause panel to match.
 */
using System;

using UnityEngine;
using System.Xml.Serialization;
using MessagePack;
using Debug = UnityEngine.Debug;


public class APEvent_QuestResult : AttachPrefabEvent_Base
{
	static readonly Func<bool> _isactive_default = ()=> (_Event_Button_Pause == false);
	static bool _Event_Button_Pause = false;
	static Func<bool> _isactive = null;

	//
	// OK Button Event
	//

	public void Event_LevelUpDialog_Close()
	{
		LevelUpDialogController.LevelUpActionClose();
	}

	public void Event_ChapterClearDialog_Close()
	{
		ChapterClearDialogController.ChapterClearActionClose();
	}

	public void Event_FriendRequestDialog_Yes()
	{
		FriendRequestDialogController.FriendRequestActionYes();
	}

	public void Event_FriendRequestDialog_No()
	{
		FriendRequestDialogController.FriendRequestActionNo();
	}

	public void Event_RepeatItemDialog_Close()
	{
		RepeatItemDialogController.RepeatItemActionClose();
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
		// Lazily installs the default predicate on first read, so assigning null through the
		// setter also falls back to it.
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
