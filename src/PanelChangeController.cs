using UnityEngine;
using System.Collections.Generic;
public class PanelChangeController : DialogController
{
    /// <summary>
    /// Each static array holds two entries that GetSetting reads at the same index, so index 0
    /// gives a 0.3-second tween to alpha 1 and index 1 gives a 0.1-second tween to alpha 0. They
    /// are shared by every instance, and while each array has two entries any other index throws.
    /// </summary>
    public static float[]    tween_movetime = { 0.3f, 0.1f };
    public static float[]    tween_alpha    = { 1f, 0f };
    public static Vector3[]  tween_scale    = { Vector3.one, Vector3.one };
    public static Vector3[]  pos            = { Vector3.zero, Vector3.zero };
    public static iTween.EaseType[] tween_type
                                            = { iTween.EaseType.easeInOutCubic, iTween.EaseType.easeInOutCubic };

    /// <summary>
    /// Runs a chained transition: from is shown, then tweened out and deactivated, then to is
    /// activated and tweened in, and callback runs last, after the panel refresh. Each stage starts
    /// the next one from its tween-completion callback.
    /// </summary>
    public static void setActive(GameObject from, GameObject to, System.Action callback = null)
    {
        System.Func<GameObject, GameObject, PanelChangeController> addController = (GameObject controller, GameObject target) =>
        {
            return controller.AddComponent<PanelChangeController>().setTarget(target);
        };
        // Inserts a new GameObject between target and its current parent, copying target's local
        // scale and position. It returns a controller on that anchor, so the tween moves the
        // anchor and not the panel itself.
        System.Func<GameObject, PanelChangeController> addAnchor = (target) =>
        {
            GameObject anchor = new GameObject(":twween@" + target.name);
            anchor.transform.parent     = target.transform.parent;
            anchor.transform.localScale = target.transform.localScale;
            anchor.transform.localPosition = target.transform.localPosition;
            target.transform.parent = anchor.transform;
            return addController(anchor, target);
        };
        // Undoes addAnchor by moving the panel up to the anchor's parent and then destroying the
        // anchor. The panel must be reparented first, because destroying a GameObject also
        // destroys its children.
        System.Action<PanelChangeController> deleteAnchor = (target) =>
        {
            GameObject anchor = target.gameObject;
            target.origin_target.transform.localPosition = Vector3.zero;
            target.origin_target.transform.localScale = Vector3.one;
            target.origin_target.transform.parent = target.transform.parent;
            Destroy(anchor.gameObject);
        };
        BackGroundFrame root = BackGroundFrame.getInstance();
        // Repeated calls nest the anchors, so the one created last is innermost: contr_to_ini sits
        // directly above to, and anchor_to is outermost. The stages below delete the anchors
        // innermost first, so the panel is never inside an anchor that is being destroyed.
        PanelChangeController anchor_to = addAnchor(to);
        PanelChangeController anchor_from = addAnchor(from);
        PanelChangeController contr_to_act   = addAnchor(to);
        PanelChangeController contr_to_ini   = addAnchor(to);
        PanelChangeController contr_from_act = addAnchor(from);
        PanelChangeController contr_from_ini = addAnchor(from);
        List<System.Action> actions = new List<System.Action>();
        // Pops the next stage from the front of the queue. Every stage calls it once to make the
        // following stage its completion callback, so the five entries are used in the order they
        // are added.
        System.Func<System.Action> getCallbackAction = () =>
        {
            System.Action action = actions[0];
            actions.RemoveAt(0);
            return action;
        };
        actions.Add(() =>
        {
            deleteAnchor(contr_from_ini);
            contr_from_act.CallbackAction += getCallbackAction();
            root.StartCoroutine(contr_from_act.Play(contr_from_act.Disable()));
        });
        actions.Add(() =>
        {
            deleteAnchor(contr_from_act);
            contr_from_act.origin_target.SetActive(false);
            contr_to_ini  .origin_target.SetActive(true);
            contr_to_ini.CallbackAction += getCallbackAction();
            root.StartCoroutine(contr_to_ini.Play(contr_to_ini.Hidden()));
        });
        actions.Add(() =>
        {
            deleteAnchor(contr_to_ini);
            contr_to_act.CallbackAction += getCallbackAction();
            root.StartCoroutine(contr_to_act.Play(contr_to_act.Enable()));
        });
        actions.Add(() =>
        {
            deleteAnchor(contr_to_act);
            System.Action action = getCallbackAction();
            action += () =>
            {
                deleteAnchor(anchor_from);
                deleteAnchor(anchor_to);
            };
            // The final pop yields callback, or an empty action if callback is null. Both outer
            // anchors are removed only after the refresh on anchor_to's parent completes.
            LPDNGUI.refreshUIPanelStatic(anchor_to.transform.parent.gameObject, action);
        });
        actions.Add(callback ?? (() => { }));
        // All stages must be queued before this first pop, which hands the first stage to
        // contr_from_ini.
        contr_from_ini.origin_target.SetActive(true);
        contr_from_ini.CallbackAction += getCallbackAction();
        root.StartCoroutine(contr_from_ini.Play(contr_from_ini.Unconcealed()));
    }
    GameObject origin_target;
    public PanelChangeController setTarget(GameObject target)
    {
        origin_target = target;
        return this;
    }
    void Awake () { }    
    void Start () { }
    /// <summary>
    /// The coroutine ends at once, and the OnPlayCallBack message reports when the tween is done.
    /// The restore step is appended after the callback the caller added, so the next stage starts
    /// before the static flag is set back to true.
    /// </summary>
    protected override System.Collections.IEnumerator Play(NGUIUtil_TweenController.Setting setting, bool tomasking = false)
    {
        CallbackAction += () =>
        {
            LPDNGUI.UIPanelStatic(tween_target, true);
        };
        this.tween_target = LoadUri.getRootTransform(setting.target.transform).gameObject;
        LPDNGUI.UIPanelStatic(tween_target, false);
        NGUIUtil_TweenController.Begin(setting, "OnPlayCallBack");
        yield break;
    }
    public GameObject tween_target { get; set; }
    public System.Action CallbackAction { get; set; }
    /// <summary>
    /// Runs the chained callback once and clears it so it cannot fire again, then removes this
    /// component. If the callback throws, the exception is only logged and the component stays in
    /// place.
    /// </summary>
    void OnPlayCallBack()
    {
        try
        {
            if (CallbackAction != null) { CallbackAction(); }
            CallbackAction = null;
            Destroy(this);
        }
        catch (System.Exception e)
        {
            DialogSetting setting = GetSetting(0);
            Debug.LogError("Exception!\n----------------------\n{0}\n----------------------\n{1}", setting.target, e);
            return;
        }
    }
    /// <summary>
    /// Both target and alpha_target are this anchor object, so the move, scale and fade all act on
    /// the wrapper around the panel.
    /// </summary>
    protected override DialogSetting GetSetting(int index)
    {
        return new DialogSetting()
        {
            target       = gameObject,
            alpha_target = this.gameObject,
            tween_movetime = tween_movetime[index],
            tween_scale  = tween_scale[index],
            tween_alpha  = tween_alpha[index],
            pos          = pos[index],
            tween_type   = tween_type[index],
        };
    }
}
