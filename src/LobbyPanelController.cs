/*
 * Controls a lobby panel that slides horizontally, using the same per-key static registry as the
 * main panel controller. Start hides it at once with the Hidden setting, without going through
 * Play. setActive stores a callback on the registered instance and starts Play. Play wraps that
 * callback so that UIPanelStatic is called with true first, and OnPlayCallBack takes and clears it
 * before running it, so each stored callback runs at most once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LobbyPanelController : DialogController {
    public static float[] tween_movetime = { 0.3f, 0.3f };
    public static float[] tween_alpha = { 1, 0f };
    public static Vector3[] tween_scale = { Vector3.one, Vector3.one };
    /// <summary>
    /// Screen.width is read when the static initializer runs. For example, at width 1280, pos[1] is
    /// (1280, 0, 0) even if the screen size later changes.
    /// </summary>
    public static Vector3[] pos = { Vector3.zero, Vector3.right * Screen.width };
    public static iTween.EaseType[] tween_type = { iTween.EaseType.easeInOutCubic, iTween.EaseType.easeInOutCubic };

    public LobbyPanelController instance {
        get { return instance_collection[(LoadUri.getUriParent(transform))]; }
        set { instance_collection[(LoadUri.getUriParent(transform))] = value; }
    }
    public static Dictionary<string, LobbyPanelController> instance_collection = new Dictionary<string, LobbyPanelController>();

    public static LobbyPanelController getInstance<T>()where T: class{
        if(instance_collection.ContainsKey(typeof(T).ToString()))
            return instance_collection[typeof(T).ToString()];
        return null;
    }

    void Awake () {
        instance = this;
    }

	void Start () {
        hidden();
	}

    public void hidden() {
        // Starts the tween directly with an empty callback name, so neither OnPlayCallBack nor the
        // UIPanelStatic reset in Play runs for this hide.
        NGUIUtil_TweenController.Begin(instance.Hidden(), string.Empty);
    }

    public void setActive(bool bl, System.Action callback = null) {
        lock (instance) {
            // Stored on the registered instance, not on this, because Play and OnPlayCallBack run
            // on the instance.
            instance.CallbackAction = callback ?? delegate() {};
            if (instance == null || !instance.gameObject.activeSelf || !LoadUri.getRootTransform(instance.transform).gameObject.activeSelf) {
                return;
            }
            instance.gameObject.SetActive(true);
        
            instance.StartCoroutine(instance.Play(bl? instance.Enable() : instance.Disable(), bl));
        }
    }

    protected override IEnumerator Play(NGUIUtil_TweenController.Setting setting, bool tomasking = false) {
        // This wraps any callback stored by setActive and runs it afterwards. The lambda reads tween_target when it
        // runs, which is after the assignment below.
        System.Action previous = CallbackAction;
        CallbackAction = () => { LPDNGUI.UIPanelStatic(tween_target, true); if (previous != null) previous(); };
        tween_target = LoadUri.getRootTransform(setting.target.transform).gameObject;
        LPDNGUI.UIPanelStatic(tween_target, false);

        NGUIUtil_TweenController.Begin(setting, "OnPlayCallBack");

        yield break;
    }

    GameObject tween_target { get; set; }
    System.Action CallbackAction { get; set; }
    void OnPlayCallBack() {
        // Clearing the callback before invoking it means a callback that calls setActive again
        // keeps the new callback it stores, instead of having it wiped.
        System.Action action = CallbackAction;
        CallbackAction = null;
        if(action != null)
            action();
    }

	protected override DialogSetting GetSetting (int index) {
        // Fades this object itself, unlike the main panel, which fades its root or panelObject.
        return new DialogSetting() {
            target = gameObject, 
            alpha_target = gameObject, 
            tween_movetime = tween_movetime[index], 
            tween_scale = tween_scale[index], 
            tween_alpha = tween_alpha[index],
            pos = pos[index],
            tween_type = tween_type[index]
        };
    }
}
