/// <summary>
/// Fills the labels of a purchase confirmation popup as its prefabs are created. PostAction routes
/// each new prefab by name: buttons take one entry of a comma-separated localized list, and the
/// window takes five '|'-separated texts built with the two paid limit tiers. Labels stay unchanged
/// when a list is too short.
/// </summary>
public class VALVORIAShopConfirmDialog : VALVORIAShopBase
{
	private enum Button
	{
		btn_16under,
		btn_16over,
		btn_20over
	}

	private enum DlgText
	{
		title,
		message,
		limit_16under,
		limit_16over,
		limit_20over
	}

	public override void preAction()
	{
		base.preAction();
	}

	public override void PostAction()
	{
		base.PostAction();
		if (null == newpref)
		{
			return;
		}
		UnityEngine.Transform transform = newpref.transform;
		// Indices 0, 1 and 2 follow the Button enum order; other prefab names are ignored.
		switch (newpref.name)
		{
		case "popup_btn_16under":
			setupButton(transform, 0);
			break;
		case "popup_btn_16over":
			setupButton(transform, 1);
			break;
		case "popup_btn_20over":
			setupButton(transform, 2);
			break;
		case "popup_window":
			setupWindow(transform);
			break;
		}
	}

	private void setupButton(UnityEngine.Transform item, int mesIndex)
	{
		string[] array = Messages.get(LocationEntityBase<Purchase>.getInstance().transform, "APEvent_Purchase.ButtonText").Split(',');
		if (array != null && array.Length > mesIndex)
		{
			setLabel(item, "Label", array[mesIndex]);
		}
	}

	private void setupWindow(UnityEngine.Transform item)
	{
		PurchaseSetting purchaseSetting = ILoadJsonUserDefault<PurchaseSetting>.GetInstance().Get("0");
		// Limits get group separators, so 10000 becomes "10,000" in the text.
		string[] array = Messages.get(LocationEntityBase<Purchase>.getInstance().transform, "APEvent_Purchase.DialogText", purchaseSetting.paid_limit_tier1.ToString("#,#"), purchaseSetting.paid_limit_tier2.ToString("#,#")).Split('|');
		// Needs at least five parts, one per DlgText member, in enum order.
		if (array != null && array.Length >= System.Enum.GetValues(typeof(DlgText)).Length)
		{
			setLabel(item, "Label_title", array[0]);
			setLabel(item, "Label_text", array[1]);
			setLabel(item, "Label_16under", array[2]);
			setLabel(item, "Label_16over", array[3]);
			setLabel(item, "Label_20over", array[4]);
		}
	}
}
