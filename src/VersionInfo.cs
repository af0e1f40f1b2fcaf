/*
 * Writes VER. followed by a version into this object's UILabel, using the app version below debug
 * level 2 and the configured CLIENT_VERSION otherwise.
 */
using UnityEngine;

/// <summary>
/// ホームシーンのバージョン表記
/// </summary>
public class VersionInfo : MonoBehaviour {
	// Use this for initialization
	void	Awake()
	{
		UILabel	version = GetComponent<UILabel>();
		
		if (version != null) {
			if (LoaderSetting.instance.Debug_LoadPrefab_Level < 2) {
				version.text = string.Format (
					"VER.{0}", 
					PluginInterface.GetAppVersion()
				);
			} else {
				version.text = string.Format (
					"VER.{0}", 
					LoaderSetting.instance.CLIENT_VERSION
				);
			}
		}
	}
}
