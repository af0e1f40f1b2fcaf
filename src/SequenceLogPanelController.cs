/*
 * A single log panel built on DialogController. setActive fills the label with every entry of
 * messagecollection, framing each user and message with dashed lines, then tweens the panel in or
 * out with the per-index settings from GetSetting. Play wraps the caller's callback so that, when
 * the tween ends, the panel becomes static again, is deactivated after hiding, and then the
 * callback runs.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SequenceLogPanelController : DialogController
{


    /// <summary>
    /// Each of these arrays holds the two tween states, read by GetSetting at index 0 or 1.
    /// </summary>
    public static float[] tween_movetime = new float[]{0.3f,0.3f};
	public static float[] tween_alpha = new float[]{1.0f,0.0f};
	public static Vector3[] tween_scale = new Vector3[] {Vector3.one,Vector3.zero};
	/// <summary>
	/// This is evaluated once when the class is first used, so later screen size changes do not
	/// move this offset.
	/// </summary>
	public static Vector3[] pos = new Vector3[] {Vector3.up * Screen.height, Vector3.zero};
	public static iTween.EaseType[] tween_type = new iTween.EaseType[] {iTween.EaseType.easeInOutCubic,iTween.EaseType.easeInOutCubic};

	public UILabel logmessage;

	private static SequenceLogPanelController instance;

    public List<SequenceMessageBox> messagecollection = new List<SequenceMessageBox>();

	public
	static
	SequenceLogPanelController
	getInstance()
	{
		return instance;
	}
	
	void Awake()
	{
		// The most recently awakened instance wins; static setActive does nothing until one
		// exists.
		instance = this;
	}
	
	void Start()
	{
	}
	void Initialize()
	{
		StartCoroutine(Play(this.Hidden()));
	}

	public void hidden()
	{
		NGUIUtil_TweenController.Begin(instance.Hidden(), string.Empty);
    }
    public
    static
    void
    setActive(bool bl, System.Action callback = null)
    {
        if (instance != null)
        {
            instance._setActive(bl,callback);
        }
    }

    protected void _setActive(bool bl, System.Action callback = null)
    {
        // The panel is activated even when hiding, so the hide tween runs on an active object
        // before Play's callback deactivates it.
        instance.gameObject.SetActive(true);
        // A null callback is replaced with a no-op.
        this.CallbackAction = callback ?? (() => { });
        var format = "-----------------------\n{0}\n-----------------------\n{1}\n";
        var label = this.logmessage;
        if(label != null) label.text = String.Join("\n",messagecollection.Select( c => String.Format(format,c.user,c.message) ).ToArray());
        
        StartCoroutine(Play(bl ? Enable() : Disable(), bl));
    }

	protected override IEnumerator Play(NGUIUtil_TweenController.Setting setting, bool bl = false) {
        // The previous callback is captured before it is replaced, so the wrapper calls it rather
        // than calling itself.
        var callerCallback = this.CallbackAction;
        this.CallbackAction = () =>
        {
            LPDNGUI.UIPanelStatic(this.tween_target, true);
            if (!bl)
            {
                setting.target.SetActive(false);
            }
            if (callerCallback != null) callerCallback();
        }; 
			// The tween target is the root above setting.target. Its panel is unfrozen for the
			// tween and frozen again in the wrapper.
			tween_target = LoadUri.getRootTransform(setting.target.transform).gameObject;
            LPDNGUI.UIPanelStatic(this.tween_target, false);
        // OnPlayCallBack is passed by name as the handler for when the tween finishes.
        NGUIUtil_TweenController.Begin(setting, "OnPlayCallBack");
		yield break;
	}
    GameObject tween_target { get; set; }
    System.Action CallbackAction { get; set; }
    void OnPlayCallBack()
    {
        if (CallbackAction != null) CallbackAction();
    }
    protected override DialogController.DialogSetting GetSetting(int index)
    {
        return new DialogController.DialogSetting() {
            target = this.gameObject
            ,alpha_target = this.gameObject
            ,tween_movetime = tween_movetime[index]
            ,tween_scale = tween_scale[index]
            ,tween_alpha = tween_alpha[index]
            ,pos = pos[index]
            ,tween_type = tween_type[index]
        };
    }
}
