using UnityEngine;

/// <summary>
/// Decorator for the shop's prefabs: the default loading, plus setting the text of a label below a
/// loaded object.
/// </summary>
public class VALVORIAShopBase : VALVORIADefault
{
	public VALVORIAShopBase() : base() {}

	/// <summary>Sets the text of the UILabel at path below item; a missing label is skipped.</summary>
	protected void setLabel(Transform item, string path, string text)
	{
		Transform tr = item.Find(path);
		if (tr == null)
		{
			return;
		}
		UILabel label = tr.GetComponent<UILabel>();
		if (label != null)
		{
			label.text = text;
		}
	}
}
