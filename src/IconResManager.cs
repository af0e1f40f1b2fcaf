using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the character icon atlases (bundle LoaderSetting.menuicon_asset). Icons are split
/// into atlases of a hundred ids each; an atlas is loaded once and then kept.
/// </summary>
public class IconResManager : SystemBase<IconResManager>
{
	private readonly Dictionary<int, UIAtlas> atlases = new Dictionary<int, UIAtlas>();

	/// <summary>
	/// The atlas holding the icon of id (a character index; items use ids from 2000).
	/// </summary>
	public UIAtlas GetChrAtlas(int id)
	{
		int group = id / 100;
		UIAtlas atlas;
		if (!atlases.TryGetValue(group, out atlas) || atlas == null)
		{
			atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>(LoaderSetting.menuicon_asset, string.Format("chara_icon_{0:00}", group));
			atlases[group] = atlas;
		}
		return atlas;
	}
}
