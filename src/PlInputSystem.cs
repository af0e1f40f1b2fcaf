using UnityEngine;

/// <summary>
/// The player's touch on the battle field as InputControl reports it during the input step:
/// whether the field is pressed, and how far it has been dragged since the press.
/// </summary>
public class PlInputSystem : SystemBase<PlInputSystem>
{
	public bool IsPress { get; private set; }
	public Vector2 DragDelta { get; private set; }

	public void ReqOnPress(bool isDown)
	{
		IsPress = isDown;
		DragDelta = Vector2.zero;
	}

	public void ReqOnDrag(Vector2 delta)
	{
		DragDelta += delta;
	}
}
