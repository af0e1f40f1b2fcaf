/*
 * Base class for scroll list rows. It adds a ScrollViewItemImage to the row's card child when
 * asked, writes label text by widget name, wires button clicks to named methods, and builds a
 * time-limit label from a date.
 */
using UnityEngine;

public class ScrollViewItemBase : UIControllBase
{
	/// <summary>アイテムの画像.</summary>
	protected ScrollViewItemImage itemImage;

	/// <summary>
	/// アイテムの画像を生成
	/// </summary>
	public void CreateImage()
	{
		// The image is added at most once per row. A row without a card child keeps itemImage
		// null, and setIcon then does nothing.
		if (null == itemImage)
		{
			Transform charImage = this.findObject<Transform>("card");
			if (charImage != null) {
				itemImage = charImage.gameObject.AddComponent<ScrollViewItemImage>();
			}
		}
	}

	/// <summary>
	/// ラベルを設定する.
	/// </summary>
	/// <param name="objName">ウィジットの名前.</param>
	/// <param name="value">値.</param>
	protected
	void
	setLabel(string objName, string value)
	{
		// A missing label is ignored, so a row template may leave out any label.
		UILabel label = this.getWidget<UILabel> (objName);
		if (label != null) {
			label.text = value;
		}
	}

	/// <summary>
	/// ラベルを設定する.
	/// </summary>
	/// <param name="objName">ウィジットの名前.</param>
	/// <param name="value">値.</param>
	protected
	void
	setLabel(string objName, int value)
	{
		this.setLabel(objName, value.ToString());
	}

	/// <summary>
	/// ラベルを設定する.
	/// </summary>
	/// <param name="objName">ウィジットの名前.</param>
	/// <param name="value">値.</param>
	protected
	void
	setLabel(string objName, uint value)
	{
		this.setLabel(objName, value.ToString());
	}
	
	protected
	void
	setIcon(UIAtlas atlas, string spriteName)
	{
		if (null != this.itemImage)
		{
			this.itemImage.Set(atlas, spriteName);
		}
	}

	/// <summary>
	/// イベントトリガー設定.
	/// </summary>
	/// <param name="buttonName">ウィジットの名前.</param>
	/// <param name="methodName">登録メソッド名.</param>
	protected
	void
	setEventTrigger(string buttonName, string methodName)
	{
		Transform widget = this.getWidgetContainerTransform<UIButton> (buttonName);
		if (widget != null) {
			this.AddEventTrigger (widget.gameObject, this, methodName, "onClick");
		}
	}
	
	protected bool checkDateTime(MyDateTime startDate, MyDateTime endDate)
	{
		// This is the same inclusive window test against UtcNow as in ScrollViewBase; a null bound
		// is open.
		System.DateTime now = System.DateTime.UtcNow;
		System.DateTime minDate = startDate != null ? startDate.datetime : System.DateTime.MinValue;
		System.DateTime maxDate = endDate != null ? endDate.datetime : System.DateTime.MaxValue;
		return minDate <= now && now <= maxDate;
	}

	protected void setTimeLimitLabel(string labelName, MyDateTime limit)
	{
		// A null limit becomes DateTime.MaxValue, which fails the strict comparison, so items
		// without a limit get an empty label.
		System.DateTime limitDate = limit != null ? limit.datetime : System.DateTime.MaxValue;
		string limitLabel = string.Empty;
		if (System.DateTime.MaxValue > limitDate) {
			// The message receives the month, day and hour of the limit; if it comes back null or
			// empty, the label is cleared instead.
			string message = Messages.get(
				LocationEntityBase<BackGroundFrame>.getInstance().transform,
				"Shop.TimeLimitMessage",
				limitDate.Month, limitDate.Day, limitDate.Hour
			);
			if (!string.IsNullOrEmpty (message)) {
				limitLabel = message;
			}
		}
		this.setLabel (labelName, limitLabel);
	}
}
