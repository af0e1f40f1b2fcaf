/*
 * Drives show and hide tweens for a lobby panel and keeps one controller per key from
 * LoadUri.getUriParent in a static dictionary, so other code can look it up by type name. Start
 * queues a poll with QueboxCollection that hides the panel once the root's ILocationEntity reports
 * progress finished, unless the current Lobby child state name ends with the root's name.
 * setActive stores a callback and starts Play. Play shows the screen mask and starts the tween.
 * The tween then calls OnPlayCallBack, which runs the callback together with the mask-off step
 * that Play appended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LobbyMainPanelController : DialogController {
    /// <summary>
    /// Each array holds one value per index read by GetSetting: index 0 moves in 0.3 seconds at
    /// alpha 1, and index 1 is instant at alpha 0.
    /// </summary>
    public static float[] tween_movetime = { 0.3f, 0f };
    public static float[] tween_alpha = { 1, 0f };
    public static Vector3[] tween_scale = { Vector3.one, Vector3.one };
    public static Vector3[] pos = { Vector3.zero, Vector3.zero };
    public static iTween.EaseType[] tween_type = { iTween.EaseType.easeInOutCubic, iTween.EaseType.easeInOutCubic };

    /// <summary>
    /// The Dictionary indexer throws KeyNotFoundException if Awake has not yet registered a
    /// controller under this key.
    /// </summary>
    public LobbyMainPanelController instance {
        get { return instance_collection[(LoadUri.getUriParent(transform))]; }
        set { instance_collection[(LoadUri.getUriParent(transform))] = value; }
    }
    public static Dictionary<string, LobbyMainPanelController> instance_collection = new Dictionary<string, LobbyMainPanelController>();

    /// <summary>
    /// Finds a controller only when getUriParent produced exactly typeof(T).ToString(); otherwise
    /// returns null.
    /// </summary>
    public static LobbyMainPanelController getInstance<T>()where T: class{
        if(instance_collection.ContainsKey(typeof(T).ToString()))
            return instance_collection[typeof(T).ToString()];
        return null;
    }

    void Awake () {
        instance = this;
    }

    void Start () {
        int counter = 0;
        int countok = 10;
        ILocationEntity target = LoadUri.getRootTransform(transform).GetComponent(LoadUri.getUriParent(transform)) as ILocationEntity;
        System.Action a = delegate() {
            if (!LLState_Base<Lobby>.currentChildState.ToString().EndsWith(LoadUri.getRootTransform(transform).name))
                hidden();
        };
        // counter starts only after progress finishes, and post-increment compares the old value,
        // so calls with old values 0 to 10 return false and the 12th call after finish returns
        // true.
        System.Func<bool> b = delegate() {
            if (target.isProgressFinish)
                return counter++ > countok;
            return false;
        };
        QueboxCollection.createQueboxAndAddQue(GetHashCode().ToString(), b, a);
	}

    public void hidden() {
        // Replaces any callback stored by setActive, so only the mask-off step that Play appends
        // runs when the hide tween ends.
        CallbackAction = delegate() {};
        if(LoadUri.getRootTransform(transform).gameObject.activeSelf)
            StartCoroutine(Play(Hidden()));
    }

    public void setActive(bool bl, System.Action callback = null) {
        lock (instance) {
            // The callback is stored before the checks, so it stays set even when the method
            // returns without tweening.
            CallbackAction = callback ?? delegate() {};
            if (instance == null || !instance.gameObject.activeSelf || !LoadUri.getRootTransform(instance.transform).gameObject.activeSelf) {
                return;
            }
            instance.gameObject.SetActive(true);
        
            instance.StartCoroutine(instance.Play(bl? instance.Enable() : instance.Disable(), bl));
        }
    }

    protected override IEnumerator Play(NGUIUtil_TweenController.Setting setting, bool tomasking = false) {
        // Appends rather than replaces, so the mask shown below is turned off when the tween
        // completes, after any stored callback.
        CallbackAction += delegate() {
            ScreenMaskController.setActive(false);
        };
        /// Dungeon가 Lobby_Dungeon에 의존해서 tween처리가 이상하게 되므로 강제 예외처리 대응
        if (LoadUri.getRootTransform(transform).name == typeof(Lobby_Dungeon).ToString()) {
            panelObject = transform.parent.gameObject;
        }
        tween_target = LoadUri.getRootTransform(setting.target.transform).gameObject;
        LPDNGUI.UIPanelStatic(tween_target, false);

        ScreenMaskController.setActive(true);
        // The string names the method below, OnPlayCallBack, which runs the accumulated
        // CallbackAction.
        NGUIUtil_TweenController.Begin(setting, "OnPlayCallBack");

        yield break;
    }

    GameObject tween_target { get; set; }
    System.Action CallbackAction { get; set; }
    GameObject panelObject { get; set; }
    void OnPlayCallBack() {
        if(CallbackAction != null)
            CallbackAction();
    }

	/// <summary>
	/// alpha_target uses panelObject only after Play has set it for a Lobby_Dungeon root, and falls
	/// back to the root object otherwise.
	/// </summary>
	protected override DialogSetting GetSetting (int index) {
        return new DialogSetting() {
            target = gameObject, 
            alpha_target = panelObject ?? LoadUri.getRootTransform(transform).gameObject, 
            tween_movetime = tween_movetime[index], 
            tween_scale = tween_scale[index], 
            tween_alpha = tween_alpha[index],
            pos = pos[index],
            tween_type = tween_type[index]
        };
    }
}
