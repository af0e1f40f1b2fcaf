using UnityEngine;

/// <summary>
/// The tutorial's speech window, added to an instance of the tutorial window prefab. It shows the
/// text of a step (from LoadJsons_TutorialSpeech; {0} takes the sub text) in "Label_text", the
/// short hint in "Label_onepoint", and the guide picture of a step: the child of "picture" named
/// after it. The window comes in and goes out with a short animation that callers wait on.
/// The naming and lobby tutorials set the steps (mTextStep, mPicStep); the battle tutorial shows
/// the text of the battle's tutorial step (updateStep).
/// </summary>
public class TutorialWindowController : SystemBase<TutorialWindowController>
{
	public enum eTutorialDrawStep
	{
		NONE,
		TEXT_NAME_01,
		TEXT_NAME_02,
		TEXT_NAME_03,
		TEXT_NAME_04,
		TEXT_GASHA_01,
		TEXT_GASHA_02,
		TEXT_GASHA_03,
		TEXT_HOME_01,
		TEXT_HOME_02,
		TEXT_HOME_03,
		TEXT_HOME_04,
		TEXT_HENSEI_01,
		TEXT_STRENGTH_01,
		TEXT_STRENGTH_02,
		TEXT_STRENGTH_03,
		TEXT_SALE_01,
		TEXT_SALE_02,
		TEXT_LIMITBREAK_01,
		TEXT_LIMITBREAK_02,
		TEXT_PRESENT_01,
		TEXT_PRESENT_02,
		TEXT_PRESENT_03,
		TEXT_PRESENT_04,
		LOBBY_GASHA,
		LOBBY_HOME_01,
		LOBBY_HOME_02,
		LOBBY_HENSEI_01,
		LOBBY_HENSEI_02,
		LOBBY_HENSEI_03,
		LOBBY_HENSEI_04,
		LOBBY_STRENGTH,
		LOBBY_SALE,
		LOBBY_LIMITBREAK,
		LOBBY_MISSION,
	}

	/// <summary>Seconds the window takes to come in or go out.</summary>
	public static readonly float ANIM_TIME = 0.3f;

	public eTutorialDrawStep mTextStep = eTutorialDrawStep.NONE;
	public eTutorialDrawStep mPicStep = eTutorialDrawStep.NONE;
	public string mTextSub = string.Empty;

	private UILabel labelText;
	private UILabel labelOnePoint;
	private Transform picture;
	private UIPanel panel;

	/// <summary>The steps whose text and picture show: mTextStep and mPicStep, or in the battle the battle's step.</summary>
	private string textKey;
	private string picKey;

	private float animTime = 0f;
	private bool isAnimOut = false;
	private bool isAnimEnd = true;
	private bool stayOut = false;

	/// <summary>
	/// Finds the window's parts and leaves it empty.
	/// </summary>
	public void InitSetting()
	{
		labelText = findPart<UILabel>("Label_text");
		labelOnePoint = findPart<UILabel>("Label_onepoint");
		picture = findChild(transform, "picture");
		panel = GetComponent<UIPanel>();
		textKey = null;
		picKey = null;
		draw();
	}

	/// <summary>
	/// Shows the window at the height y in layout type (the child "window_&lt;type&gt;", when the
	/// prefab has several) and plays its coming in.
	/// </summary>
	public void SetActive(float y, int type)
	{
		if (labelText == null) {
			InitSetting();
		}
		gameObject.SetActive(true);
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x, y, pos.z);
		for (int i = 0; findChild(transform, "window_" + i) != null; i++) {
			findChild(transform, "window_" + i).gameObject.SetActive(i == type);
		}
		if (textKey == null || mTextStep != eTutorialDrawStep.NONE || mPicStep != eTutorialDrawStep.NONE) {
			textKey = mTextStep.ToString();
			picKey = mPicStep.ToString();
		}
		draw();
		play(false, false);
	}

	/// <summary>
	/// Plays the going out; with stay false the window is switched off at its end, with stay true
	/// it is kept for the next text.
	/// </summary>
	public void SetOutAnim(bool stay)
	{
		play(true, stay);
	}

	/// <summary>
	/// True once the current animation has ended; with reset the end is taken, so the next call is
	/// false until another animation ends.
	/// </summary>
	public bool getAnimEnd(bool reset)
	{
		bool end = isAnimEnd;
		if (reset) {
			isAnimEnd = false;
		}
		return end;
	}

	/// <summary>
	/// The battle tutorial: shows the text of the battle's current tutorial step.
	/// </summary>
	public void updateStep()
	{
		if (labelText == null) {
			InitSetting();
		}
		textKey = SystemBase<BattleSystem>.Instance.mTutorialStepBattle.ToString();
		picKey = textKey;
		draw();
	}

	/// <summary>Shows the short hint of the current text.</summary>
	public void SetOnePointText()
	{
		if (labelOnePoint == null) {
			return;
		}
		TutorialSpeech speech = LoadJsons_TutorialSpeech.getSpeech(textKey);
		labelOnePoint.text = speech != null && speech.onepoint != null ? speech.onepoint : string.Empty;
	}

	/// <summary>
	/// The lobby tutorial: shows a text and a picture; with anim not 0 the window comes in again.
	/// </summary>
	public void updateStepLobby(eTutorialDrawStep text, eTutorialDrawStep pic, int anim = 0)
	{
		if (labelText == null) {
			InitSetting();
		}
		mTextStep = text;
		mPicStep = pic;
		textKey = text.ToString();
		picKey = pic.ToString();
		gameObject.SetActive(true);
		setLobbyWindowActive(true);
		draw();
		if (anim != 0) {
			play(false, false);
		}
	}

	/// <summary>The lobby tutorial is over: the window goes out and off.</summary>
	public void endStepLobby()
	{
		SetOutAnim(false);
	}

	/// <summary>A tap on the window finishes its animation at once.</summary>
	public void TapEvent()
	{
		if (!isAnimEnd) {
			animTime = ANIM_TIME;
		}
	}

	void Update()
	{
		if (isAnimEnd) {
			return;
		}
		animTime += Time.deltaTime;
		float rate = Mathf.Clamp01(animTime / ANIM_TIME);
		if (panel != null) {
			panel.alpha = isAnimOut ? 1f - rate : rate;
		}
		if (rate >= 1f) {
			isAnimEnd = true;
			if (isAnimOut && !stayOut) {
				gameObject.SetActive(false);
				setLobbyWindowActive(false);
			}
		}
	}

	private void play(bool isOut, bool stay)
	{
		if (!isOut) {
			setLobbyWindowActive(true);
		}
		isAnimOut = isOut;
		stayOut = stay;
		animTime = 0f;
		// A window already off has nothing to play out.
		isAnimEnd = isOut && !gameObject.activeInHierarchy;
	}

	/// <summary>
	/// The text of textKey (hidden for NONE or when the master has none) and the picture of
	/// picKey.
	/// </summary>
	private void draw()
	{
		if (labelText != null) {
			TutorialSpeech speech = textKey == null || textKey == eTutorialDrawStep.NONE.ToString() ? null : LoadJsons_TutorialSpeech.getSpeech(textKey);
			labelText.text = speech != null && speech.text != null ? string.Format(speech.text, mTextSub ?? string.Empty) : string.Empty;
			labelText.gameObject.SetActive(speech != null);
		}
		if (picture != null) {
			foreach (Transform child in picture) {
				child.gameObject.SetActive(child.name == picKey);
			}
		}
	}

	/// <summary>Tells the lobby's tutorial system, when there is one, whether a window is up.</summary>
	private static void setLobbyWindowActive(bool active)
	{
		if (SystemBase<LobbyTutorialSystem>.Instance != null) {
			SystemBase<LobbyTutorialSystem>.Instance.mIsWindowActive = active;
		}
	}

	private T findPart<T>(string name) where T : Component
	{
		Transform t = findChild(transform, name);
		return t != null ? t.GetComponent<T>() : null;
	}

	/// <summary>A child of any depth with this name.</summary>
	private static Transform findChild(Transform parent, string name)
	{
		foreach (Transform child in parent) {
			if (child.name == name) {
				return child;
			}
			Transform found = findChild(child, name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}
}
