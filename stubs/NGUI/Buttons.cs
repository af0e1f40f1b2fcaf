// Stand-in for NGUI: buttons and event receivers (UIWidgetContainer, UIButtonColor, UIButton, UIImageButton, UIButtonMessage, UIEventTrigger, UIPlaySound).
// They answer the messages UICamera sends to the touched object: OnClick, OnDoubleClick, OnPress(bool), OnHover(bool), OnSelect(bool).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIButtonColor holds the state and recolours the target widget, UIButton adds sprite swaps and
/// onClick delegates, and the other components each act on the same messages alone.
/// UIButton.current and UIEventTrigger.current are set only while their own delegates run.
/// </summary>
public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	[SerializeField] GameObject mTweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	protected State mState = State.Normal;
	protected Color mDefaultColor = Color.white;
	protected bool mInitDone = false;
	protected UIWidget mWidget;

	// The object whose widget shows the button's state; the button's own object unless set.
	public GameObject tweenTarget
	{
		get
		{
			if (mTweenTarget == null) mTweenTarget = gameObject;
			return mTweenTarget;
		}
		set
		{
			mTweenTarget = value;
			mInitDone = false;
		}
	}

	// The widget colour of the Normal state (taken from the widget when first needed).
	public Color defaultColor
	{
		get
		{
			if (!mInitDone) OnInit();
			return mDefaultColor;
		}
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
			if (mState == State.Normal) ApplyColor();
		}
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	/// <summary>
	/// Reads the default colour only from a UIWidget on the target, so a target without one is
	/// never recoloured here; NGUI also falls back to a renderer's material colour or a light.
	/// </summary>
	protected virtual void OnInit()
	{
		mInitDone = true;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void Awake()
	{
		if (!mInitDone) OnInit();
	}

	protected virtual void OnEnable()
	{
		SetState(isEnabled ? State.Normal : State.Disabled, true);
	}

	protected virtual void OnDisable()
	{
		if (mInitDone && mState != State.Disabled) SetState(State.Normal, true);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	/// <summary>
	/// Applies the colour at once and ignores instant, whereas NGUI tweens the colour over the
	/// button's duration unless instant is true.
	/// </summary>
	public virtual void SetState(State s, bool instant)
	{
		if (!mInitDone) OnInit();
		mState = s;
		ApplyColor();
	}

	void ApplyColor()
	{
		if (mWidget == null) return;
		switch (mState)
		{
			case State.Hover: mWidget.color = hover; break;
			case State.Pressed: mWidget.color = pressed; break;
			case State.Disabled: mWidget.color = disabledColor; break;
			default: mWidget.color = mDefaultColor; break;
		}
	}
}

public class UIButton : UIButtonColor
{
	static public UIButton current;

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	UISprite mSprite;

	// Enabled when the component is and its collider (if it has one) is; setting it switches the
	// collider (or, with none, the component) and shows the Normal or Disabled state.
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
				foreach (UIButton btn in GetComponents<UIButton>()) btn.SetState(value ? State.Normal : State.Disabled, false);
			}
			else
			{
				enabled = value;
				SetState(value ? State.Normal : State.Disabled, false);
			}
		}
	}

	// Sprite shown in the Normal state; taken from the target sprite when not set.
	public string normalSprite
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = tweenTarget.GetComponent<UISprite>();
		if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}

	public override void SetState(State s, bool instant)
	{
		base.SetState(s, instant);
		switch (s)
		{
			case State.Normal: SetSprite(mNormalSprite); break;
			case State.Hover: SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite); break;
			case State.Pressed: SetSprite(pressedSprite); break;
			case State.Disabled: SetSprite(disabledSprite); break;
		}
	}

	protected void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp) mSprite.spriteName = sp;
	}
}

// Swaps the target sprite's name by state: normal, hover, pressed or disabled.
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	// Enabled when its collider is (or, with none, when the component is).
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null ? col.enabled : enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			UpdateImage(false);
		}
	}

	protected virtual void OnEnable()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		UpdateImage(false);
	}

	void UpdateImage(bool pressedOrHover)
	{
		if (target == null) return;
		string sp = !isEnabled ? disabledSprite : (pressedOrHover ? pressedSprite : normalSprite);
		if (!string.IsNullOrEmpty(sp)) target.spriteName = sp;
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isEnabled && target != null)
		{
			string sp = isOver ? hoverSprite : normalSprite;
			if (!string.IsNullOrEmpty(sp)) target.spriteName = sp;
		}
	}

	protected virtual void OnPress(bool pressed)
	{
		if (isEnabled) UpdateImage(pressed);
	}
}

// Sends functionName to the target (or to every object under it) when its trigger happens.
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	protected virtual void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	protected virtual void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	protected virtual void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		if (includeChildren)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

// Runs its delegate lists on the touch messages. An event type runs at most once per frame over
// all triggers (isOk / lastExecute, shared with the game's UILongPressEvent).
public class UIEventTrigger : MonoBehaviour
{
	public enum Ngui_Event_Type
	{
		UIEventTrigger_OnHoverOver,
		UIEventTrigger_OnHoverOut,
		UIEventTrigger_OnPress,
		UIEventTrigger_OnRelease,
		UIEventTrigger_OnSelect,
		UIEventTrigger_OnDeselect,
		UIEventTrigger_OnClick,
		UIEventTrigger_OnDoubleClick,
		UILongPressEvent_OnPress,
		UILongPressEvent_OnClick,
		UILongPressEvent_OnLongPress,
		UILongPressEvent_OnDrag,
	}

	// Frame (Time.frameCount) in which each event type last ran.
	static public Dictionary<Ngui_Event_Type, int> lastExecute = new Dictionary<Ngui_Event_Type, int>();

	// False when this event type already ran in the current frame.
	static public bool isOk(Ngui_Event_Type id)
	{
		int frame;
		return !lastExecute.TryGetValue(id, out frame) || frame != Time.frameCount;
	}

	static public UIEventTrigger current;

	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();

	void Run(Ngui_Event_Type id, List<EventDelegate> list)
	{
		if (current != null || !isOk(id)) return;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = null;
		}
		lastExecute[id] = Time.frameCount;
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isOver) Run(Ngui_Event_Type.UIEventTrigger_OnHoverOver, onHoverOver);
		else Run(Ngui_Event_Type.UIEventTrigger_OnHoverOut, onHoverOut);
	}

	protected virtual void OnPress(bool pressed)
	{
		if (pressed) Run(Ngui_Event_Type.UIEventTrigger_OnPress, onPress);
		else Run(Ngui_Event_Type.UIEventTrigger_OnRelease, onRelease);
	}

	protected virtual void OnSelect(bool selected)
	{
		if (selected) Run(Ngui_Event_Type.UIEventTrigger_OnSelect, onSelect);
		else Run(Ngui_Event_Type.UIEventTrigger_OnDeselect, onDeselect);
	}

	protected virtual void OnClick()
	{
		Run(Ngui_Event_Type.UIEventTrigger_OnClick, onClick);
	}

	protected virtual void OnDoubleClick()
	{
		Run(Ngui_Event_Type.UIEventTrigger_OnDoubleClick, onDoubleClick);
	}
}

// Plays its clip when its trigger happens (and its button, if any, is enabled).
public class UIPlaySound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
	}

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;
	public float pitch = 1f;

	bool canPlay
	{
		get
		{
			if (!enabled) return false;
			UIButton btn = GetComponent<UIButton>();
			return btn == null || btn.isEnabled;
		}
	}

	protected virtual void OnHover(bool isOver)
	{
		if (canPlay && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Play();
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (canPlay && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Play();
	}

	protected virtual void OnClick()
	{
		if (canPlay && trigger == Trigger.OnClick) Play();
	}

	public void Play()
	{
		NGUITools.PlaySound(audioClip, volume, pitch);
	}
}
