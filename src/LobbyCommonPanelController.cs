/*
 * Each panel registers itself under the URI parent of its transform in a shared static dictionary,
 * and the `instance` property reads and writes through that key. Awake registers the panel and
 * Start runs the hidden tween. `setActive` plays the enable or disable tween through Play, which
 * marks the root panel non-static while the tween runs. GetSetting builds each tween setting from
 * the two-entry static arrays by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyCommonPanelController : DialogController
{
    // Fields
    public static float[] tween_movetime = new float[] { 0.2f, 0.6f };
    public static float[] tween_alpha = new float[] { 1f, 0f };
    public static Vector3[] tween_scale = new Vector3[] { Vector3.one, Vector3.one };
    /// <summary>
    /// Computed once when the class is initialised, so the offset uses the screen width at that
    /// moment.
    /// </summary>
    public static Vector3[] pos = new Vector3[] { Vector3.zero, Vector3.left * Screen.width };
    public static iTween.EaseType[] tween_type = new iTween.EaseType[] { iTween.EaseType.easeInSine, iTween.EaseType.easeInSine };
    public static Dictionary<string, LobbyCommonPanelController> instance_collection = new Dictionary<string, LobbyCommonPanelController>();

    // Properties
    public LobbyCommonPanelController instance
    {
        get
        {
            // The indexer throws if the key was never registered, so this relies on Awake having
            // run first.
            return instance_collection[LoadUri.getUriParent(transform)];
        }
        set
        {
            instance_collection[LoadUri.getUriParent(transform)] = value;
        }
    }

    // Methods
    public static LobbyCommonPanelController getInstance<T>() where T : class
    {
        // Looks up by T's full type name, so it finds a panel only when its URI parent string
        // equals that name; otherwise it returns null.
        return instance_collection.ContainsKey(typeof(T).ToString()) ? instance_collection[typeof(T).ToString()] : null;
    }

    private void Awake()
    {
        this.instance = this;
    }

    private void Start()
    {
        this.hidden();
    }

    public void hidden()
    {
        NGUIUtil_TweenController.Begin(this.instance.Hidden(), string.Empty);
    }

    public void setActive(bool bl)
    {
        lock (this.instance)
        {
            // Acts only while the panel and its root object are already active.
            if (this.instance == null || !this.instance.gameObject.activeSelf || !LoadUri.getRootTransform(this.instance.transform).gameObject.activeSelf)
            {
                return;
            }
            this.instance.gameObject.SetActive(true);
            this.instance.StartCoroutine(this.instance.Play(bl ? this.instance.Enable() : this.instance.Disable(), bl));
        }
    }

    protected override IEnumerator Play(NGUIUtil_TweenController.Setting setting, bool tomasking = false)
    {
        LPDNGUI.UIPanelStatic(LoadUri.getRootTransform(setting.target.transform).gameObject, false);
        NGUIUtil_TweenController.Begin(setting, string.Empty);
        // Waits 1.5 times the tween time, e.g. 0.3 s for a 0.2 s tween, before the panel is marked
        // static again.
        yield return new WaitForSeconds(setting.time * 1.5f);
        LPDNGUI.UIPanelStatic(LoadUri.getRootTransform(setting.target.transform).gameObject, true);
    }

    protected override DialogController.DialogSetting GetSetting(int index)
    {
        // The index picks matching entries from every static array, so only 0 or 1 are valid.
        return new DialogController.DialogSetting { target = base.gameObject, alpha_target = base.gameObject, tween_movetime = tween_movetime[index], tween_scale = tween_scale[index], tween_alpha = tween_alpha[index], pos = pos[index], tween_type = tween_type[index] };
    }
}
