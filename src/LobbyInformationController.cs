/*
 * A scrolling information ticker reached through a static instance. `setActive` formats the
 * message and restarts the Play coroutine, and OnEnable restarts it with the last message. Play
 * sets the label, puts the object at its Awake position and waits `wait_movetime`. It then marks
 * the root panel non-static and steps left every `tween_movetime`, wrapping back once it has moved
 * far enough.
 */
using System;
using System.Collections;
using UnityEngine;

public class LobbyInformationController : DialogController
{
    // Fields
    private UILabel _label;
    /// <summary>
    /// Taken from the local position in Awake; static, so shared by every instance.
    /// </summary>
    private static Vector3 defaultpos;
    public float wait_movetime = 1f;
    public float tween_movetime = 0.01f;
    public Vector3 pos = new Vector3(-8f, 0f, 0f);
    private static string playMessage = string.Empty;

    // Properties
    public GameObject target
    {
        get
        {
            return instance.gameObject;
        }
    }

    public static LobbyInformationController instance
    {
        get;
        set;
    }

    public UILabel label
    {
        get
        {
            // The label is looked up once in the current instance's children and then cached.
            if ((this._label == null) && (instance != null))
            {
                this._label = instance.GetComponentInChildren<UILabel>();
            }
            return this._label;
        }
    }

    // Methods
    public static void Reset()
    {
        // Requires `instance` to be set, since it clears the cached label through it.
        instance._label = null;
        instance = null;
    }

    private void Awake()
    {
        instance = this;
        defaultpos = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, base.transform.localPosition.z);
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        playStartCoroutine();
    }

    private static void playStartCoroutine()
    {
        if (instance == null)
        {
            return;
        }
        // StopCoroutine by name only stops coroutines started by name, which is why StartCoroutine
        // also uses the string.
        instance.StopCoroutine("Play");
        instance.StartCoroutine("Play", playMessage);
    }

    public static void setActive(string message)
    {
        playMessage = string.Format(Define._lobby_information_message_format, message);
        playStartCoroutine();
    }

    public IEnumerator Play(string message)
    {
        // Waits one frame before touching the label.
        yield return true;
        var tmppos = defaultpos;
        // `tmppos` is captured by this closure, so each reset rewinds the running position as well
        // as the transform.
        Action reset = delegate {
            tmppos = defaultpos;
            transform.localPosition = defaultpos;
        };
        label.text = message;
        reset();

        yield return new WaitForSeconds(instance.wait_movetime);
        LPDNGUI.UIPanelStatic(LoadUri.getRootTransform(base.transform).gameObject, false);
        while (true)
        {
            // Example: defaultpos.x 0, pos.x -8 steps by -4; at Screen.width 1280 the text wraps
            // after 641 steps, when |x| first exceeds 2560.
            if (Mathf.Abs(transform.localPosition.x) - Mathf.Abs(defaultpos.x) > Screen.width * 2)
            {
                reset();
                yield return new WaitForSeconds(instance.wait_movetime);
            }
            tmppos.x += instance.pos.x / 2f;
            transform.localPosition = tmppos;
            yield return new WaitForSeconds(instance.tween_movetime);
        }
    }
}
