// Stand-in for NGUI: value controls (UIToggle, UISlider, UIScrollBar, UIInput, UIPopupList). Each keeps its value and runs its delegate list when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	// Every enabled toggle.
	static public BetterList<UIToggle> list = new BetterList<UIToggle>();
	static public UIToggle current;

	// Toggles sharing a group number other than 0 are exclusive: switching one on switches the others off.
	public int group = 0;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	// Before Start the value only sets startsActive; Start then applies it.
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	protected virtual void OnEnable()
	{
		list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	protected virtual void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	protected virtual void OnClick()
	{
		if (enabled) value = !value;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			startsActive = state;
			return;
		}
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != this && other.group == group) other.Set(false);
			}
		}
		mIsActive = state;
		if (current == null)
		{
			UIToggle tog = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = tog;
			}
		}
	}
}

public class UISlider : UIWidgetContainer
{
	static public UISlider current;

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	// 0..1, snapped to numberOfSteps when that is above 1. A change runs onChange.
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (mValue == v) return;
			mValue = v;
			UpdateVisuals();
			if (current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}

	// A filled foreground sprite shows the value as its fill amount.
	protected virtual void UpdateVisuals()
	{
		UISprite sp = foregroundWidget as UISprite;
		if (sp != null && sp.type == UISprite.Type.Filled) sp.fillAmount = mValue;
	}

	// A drag along the slider moves the thumb with the finger: the value changes by the dragged distance over the
	// slider's length (its background widget's width, else the screen's).
	protected void OnDrag(Vector2 delta)
	{
		float length = backgroundWidget != null && backgroundWidget.width > 0 ? backgroundWidget.width : Screen.width;
		value += delta.x / length;
	}
}

public class UIScrollBar : UISlider
{
	[SerializeField] float mSize = 1f;

	// Visible part of the content, 0..1.
	public float barSize
	{
		get { return mSize; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mSize != v) mSize = v;
		}
	}

	protected override void UpdateVisuals()
	{
	}

	// Sent after its widgets are swapped: the bar sets itself up again.
	protected void OnStart()
	{
		UpdateVisuals();
	}
}

public class UIInput : MonoBehaviour
{
	static public UIInput current;

	public UILabel label;
	public int characterLimit = 0;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";

	// The typed text (never null), cut to characterLimit when that is above 0, shown on the label.
	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			mValue = v;
			if (label != null) label.text = v;
		}
	}

	protected virtual void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
	}

	// What the return key does: runs onSubmit with UIInput.current set, if the input is enabled and active.
	public void Submit()
	{
		if (!NGUITools.GetActive(this)) return;
		UIInput prev = current;
		current = this;
		try
		{
			EventDelegate.Execute(onSubmit);
		}
		finally
		{
			current = prev;
		}
	}
}

public class UIPopupList : UIWidgetContainer
{
	static public UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	// The chosen item; a change runs onChange.
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}
}
