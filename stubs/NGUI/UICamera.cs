// Stand-in for NGUI: UICamera, the touch dispatcher. Whoever plays the touch screen sets currentTouch and sends the messages (OnPress, OnDrag, OnClick...) to the touched object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	// One finger (or the mouse): where it is, how far it moved since the last event, and whether a
	// release still counts as a click.
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	// The touch being handled; never null.
	static public MouseOrTouch currentTouch = new MouseOrTouch();

	// The UICamera sending the current event, if any.
	static public UICamera current;

	// Sends a message to the object if it is active, as UICamera does for every touch event.
	static public void Notify(GameObject go, string funcName, object obj)
	{
		if (!NGUITools.GetActive(go)) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
