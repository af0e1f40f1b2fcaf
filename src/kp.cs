/// <summary>
/// A transform's local scale, position and rotation, kept so that they can be put back.
/// </summary>
public class kp<TScale, TPosition, TRotation>
{
	public TScale localScale;
	public TPosition localPosition;
	public TRotation localRotation;

	public kp(TScale scale, TPosition position, TRotation rotation)
	{
		localScale = scale;
		localPosition = position;
		localRotation = rotation;
	}
}
