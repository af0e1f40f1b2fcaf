using UnityEngine;
using System;

/// <summary>
/// The purchase flow, added over the current screen: it loads the Purchase location and shows its
/// screens over it, starting with the age check. changeState shows a screen of the flow in place
/// of the current one (the history in place of the product list); any other type (the lobby moving
/// on, the end points a caller names) closes the screens. Back leaves the flow: the caller's
/// onClose runs, and the flow goes.
/// </summary>
public class LLState_Purchase : LLState_Base<Purchase>
{
	private Action onClose;
	private ILocationLoaderOnState screen;

	public LLState_Purchase(Action onClose)
	{
		this.onClose = onClose;
		// The age check comes once Purchase has loaded its settings (the monthly limits it shows).
		this.callback += () => changeState(typeof(LLState_Purchase_ShopStart));
	}

	public override void Close()
	{
		closeScreens();
		base.Close();
	}

	public void changeState(Type t)
	{
		if (screen != null && screen.GetType() == t)
		{
			return;
		}
		closeScreens();
		if (isScreen(t))
		{
			screen = Activator.CreateInstance(t) as ILocationLoaderOnState;
			BackGroundFrame.additive_state = screen;
		}
	}

	public void Back()
	{
		if (onClose != null)
		{
			onClose();
		}
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}

	/// <summary>True for the screens of the flow, the LLState_PurchaseChild types.</summary>
	private static bool isScreen(Type t)
	{
		for (Type b = t; b != null; b = b.BaseType)
		{
			if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(LLState_PurchaseChild<>))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Removes the current screen and the law overlay, also when still waiting to be added.
	/// </summary>
	private void closeScreens()
	{
		var frame = LocationEntityBase<BackGroundFrame>.getInstance();
		foreach (Type t in new Type[] { typeof(LLState_PurchaseLaw) })
		{
			var overlay = frame.getAdditionStateInstance(t);
			if (overlay != null)
			{
				LocationEntityBase<BackGroundFrame>.RemoveLocation(overlay);
			}
		}
		if (screen != null)
		{
			BackGroundFrame.additive_state_list.Remove(screen);
			LocationEntityBase<BackGroundFrame>.RemoveLocation(screen);
			screen = null;
		}
	}
}
