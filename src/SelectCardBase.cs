using UnityEngine;

/// <summary>
/// A numbered selection mark laid over a picked card. It rides on the card it is given (as its
/// child), so it scrolls and hides with it; given no card it hides and goes back to where it was
/// made.
/// </summary>
public class SelectCardBase : UIControllBase
{
	/// <summary>
	/// Sprites the mark can show.
	/// </summary>
	public enum SpriteName
	{
		select_base_01,
	}

	private UICardControll _uiCardControll;
	private Transform homeParent;
	private UILabel label;
	private UISprite sprite;

	/// <summary>
	/// The card the mark is on, or null.
	/// </summary>
	public UICardControll uiCardControll
	{
		get { return _uiCardControll; }
	}

	public void SetValue(string text, SpriteName spriteName)
	{
		if (label != null)
		{
			label.text = text;
		}
		if (sprite != null)
		{
			sprite.spriteName = spriteName.ToString();
		}
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void SetCardControll(UICardControll ucc)
	{
		_uiCardControll = ucc;
		if (ucc != null)
		{
			// The first card it goes to tells where it was made (the list's grid).
			if (homeParent == null && transform.parent != null && transform.parent.GetComponent<UICardControll>() == null)
			{
				homeParent = transform.parent;
			}
			SetParent(gameObject, ucc.transform);
			transform.localPosition = Vector3.zero;
			SetView(true);
		}
		else
		{
			SetView(false);
			SetParent(gameObject, homeParent);
		}
	}

	protected override void awakeControll()
	{
		label = GetComponentInChildren<UILabel>(true);
		sprite = GetComponentInChildren<UISprite>(true);
	}
}
