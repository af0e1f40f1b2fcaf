using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts a character's card picture on a sprite: the card atlas of the character (bundle
/// LoaderSetting.character_asset), loaded once and then kept, and the sprite "card_NNNN".
/// </summary>
public class CardResManager : SystemBase<CardResManager>
{
	private readonly Dictionary<string, UIAtlas> atlases = new Dictionary<string, UIAtlas>();

	/// <summary>
	/// The card as shown in lists and details; callback runs once the sprite is set, and
	/// pixelPerfect sizes the sprite to the picture.
	/// </summary>
	public void SetupAtlas(int index, UISprite sprite, System.Action callback = null, bool pixelPerfect = true)
	{
		Setup(string.Format("card_atlas_{0:0000}", index), index, sprite, callback, pixelPerfect);
	}

	/// <summary>
	/// The enlarged card (the card-up window).
	/// </summary>
	public void SetupAtlasFull(int index, UISprite sprite, System.Action callback = null, bool pixelPerfect = true)
	{
		Setup(string.Format("card_atlas_full_{0:0000}", index), index, sprite, callback, pixelPerfect);
	}

	private void Setup(string atlasName, int index, UISprite sprite, System.Action callback, bool pixelPerfect)
	{
		UIAtlas atlas;
		if (!atlases.TryGetValue(atlasName, out atlas) || atlas == null)
		{
			atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>(LoaderSetting.instance.setting_AssetBundleFilename.character_asset, atlasName);
			atlases[atlasName] = atlas;
		}
		sprite.atlas = atlas;
		sprite.spriteName = string.Format("card_{0:0000}", index);
		if (pixelPerfect)
		{
			sprite.MakePixelPerfect();
		}
		if (callback != null)
		{
			callback();
		}
	}
}
