/*
 * Hosts a tutorial window and a highlight frame, created from prefabs that arrive through telegram
 * handlers. Once `isReady` is true, `setup` instantiates both objects hidden, creating each only
 * once. `setTutorialWindow` shows a text and picture step, and `setTutorialFrame` shows one
 * numbered frame part. `tapTutorialWindow` and `isOutTutorialWindow` are meant to be polled each
 * frame, adding Time.deltaTime to their timers.
 */
using System;
using System.Linq;
using UnityEngine;

public class LobbyTutorialWindow : UIControllBase
{
	GameObject prefabTutorial;
	GameObject prefabTutorialFrame;

	GameObject tutorialObj;
	TutorialWindowController tutorialCtrl;
	GameObject TutorialFrame;

	float _tap_elapsedtime = 0f;
	float _out_elapsedtime = 0f;

	public LobbyTutorialWindow () {
		
	}

	public bool isReady() {
		return prefabTutorial != null && prefabTutorialFrame != null;
	}

	/// <summary>
	/// Needs both prefabs attached first, as `isReady` checks; objects already created are kept.
	/// </summary>
	public void setup() {
		if (this.tutorialObj == null) {
			this.tutorialObj = Instantiate(this.prefabTutorial) as GameObject;
	        SetParent(this.tutorialObj, this.transform);
			this.tutorialCtrl = this.tutorialObj.AddComponent<TutorialWindowController>();
			this.tutorialCtrl.InitSetting();
			this.tutorialObj.SetActive(false);
		}
		if (this.TutorialFrame == null) {
			this.TutorialFrame = Instantiate(this.prefabTutorialFrame) as GameObject;
	        SetParent(this.TutorialFrame, this.transform);
			this.TutorialFrame.SetActive(false);
		}
		this._tap_elapsedtime = 0f;
	}

	public void setTutorialWindow(TutorialWindowController.eTutorialDrawStep text, TutorialWindowController.eTutorialDrawStep picture, string sub = "") {
		if (this.tutorialObj) this.tutorialObj.SetActive(true);
		if (this.tutorialCtrl) {
			this.tutorialCtrl.mTextStep = text;
			this.tutorialCtrl.mPicStep = picture;
			this.tutorialCtrl.mTextSub = sub;
			this.tutorialCtrl.SetActive(0, 0);
		}
		this._tap_elapsedtime = 0f;
	}

	public void outTutorialWindow() {
		if (this.tutorialCtrl) {
			this.tutorialCtrl.SetOutAnim(true);
			this._out_elapsedtime = 0f;
		}
	}

	public void endTutorialWindow() {
		if (this.tutorialCtrl) {
			this.tutorialCtrl.SetOutAnim(false);
			this._out_elapsedtime = 0f;
		}
	}

	public bool isOutTutorialWindow() {
		// `outTutorialWindow` or `endTutorialWindow` resets the timer. This returns true only
		// after more than 0.4 s has built up across polls, and time passes only while it is
		// polled.
		if (this._out_elapsedtime > 0.4f) {
			return true;
		}
		this._out_elapsedtime += Time.deltaTime;
		return false;
	}

	/// <summary>
	/// The index is 1-based: 1 shows part_01, 7 shows part_07, and 0 or anything above 7 leaves the
	/// whole frame hidden.
	/// </summary>
	public void setTutorialFrame(int index) {
		string[] parts = {
			"part_01",
			"part_02",
			"part_03",
			"part_04",
			"part_05",
			"part_06",
			"part_07",
		};
		if (TutorialFrame) {
			// Hides the frame and every part first, so at most one part shows afterwards.
			TutorialFrame.SetActive(false);
			for(int i = 0;i < parts.Count();i++) {
				Transform tf = TutorialFrame.transform.Find(parts[i]);
				if (tf) NGUITools.SetActive(tf.gameObject, false);
			}
			if (0 <= index - 1 && index - 1 < parts.Count()) {
				Transform tf = TutorialFrame.transform.Find(parts[index - 1]);
				if (tf) NGUITools.SetActive(tf.gameObject, true);
				TutorialFrame.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Ignores clicks until more than `time` seconds have built up since `setup` or
	/// `setTutorialWindow`, then reports a left mouse press made this frame.
	/// </summary>
	public bool tapTutorialWindow(float time = 0.5f) {
		if (_tap_elapsedtime > time) {
			return Input.GetMouseButtonDown(0);
		}
		_tap_elapsedtime += Time.deltaTime;
		return false;
	}

	private void Attach_TutorialFramePrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabTutorialFrame = arg.gameObject;
	}

	private void Attatch_TutorialPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabTutorial = arg.gameObject;
	}

	protected override void awakeControll()
	{
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
	}

    protected override void destroyControll()
    {
    }
}
