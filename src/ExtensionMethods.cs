using UnityEngine;

/// <summary>
/// The extension forms of helpers the code calls on objects and strings: each hands on to the
/// static helper that does the work.
/// </summary>
public static class ExtensionMethods
{
	public static ILocationEntity getLocation(this GameObject go)
	{
		return LoadUri.getLocation(go);
	}

	public static Transform getRootTransform(this Transform tr)
	{
		return LoadUri.getRootTransform(tr);
	}

	public static T GetTemp<T>(this GameObject go) where T : Component
	{
		return ObjectCharacterTemp.GetTemp<T>(go);
	}

	public static T parseEnum<T>(this string str)
	{
		return MyRefretion.parseEnum<T>(str);
	}
}
