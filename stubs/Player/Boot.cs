// Stand-in for the Unity player's first scene: the objects the boot scene holds, with the settings the inspector gives them.
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Boot
	{
		/// <summary>The folder holding StreamingAssets/ and Resources/ (found upwards from the program).</summary>
		public static string FindRoot()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				if (Directory.Exists(Path.Combine(dir.FullName, "StreamingAssets")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
				{
					return dir.FullName;
				}
			}
			return Directory.GetCurrentDirectory();
		}

		/// <summary>Creates the boot scene: the settings first, then OnBoot (whose Awake loads the background frame), then the rest.</summary>
		public static void CreateScene(string apiUrl, string dataFolder, string root = null)
		{
			root = root ?? FindRoot();
			Application.persistentDataPath = Path.GetFullPath(dataFolder);
			Application.streamingAssetsPath = Path.Combine(root, "StreamingAssets");
			Resources.rootPath = Path.Combine(root, "Resources");
			// The player's runtime serializes arrays of lists (the battle's resume save); .NET's generated XML serializers
			// fail on them, its reflection-based mode does not.
			var mode = typeof(System.Xml.Serialization.XmlSerializer).GetProperty("Mode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			mode.SetValue(null, Enum.Parse(mode.PropertyType, "ReflectionOnly"));

			var setting = new GameObject("LoaderSetting").AddComponent<LoaderSetting>();
			// The bundles here are the plain view format, not encrypted.
			setting.setting_AssetBundleLoad.USING_ASSETBUNDLE_CREATEFROMTYPE = LoadAssetBundle.CreateFrom.NoEncrypt;
			// Plain bundles are read from their files each time: no decrypted copies are kept in a cache.
			setting.setting_AssetBundleLoad.KEEP_CACHEFILE = false;
			// Save paths by name: string hashes here change with every process, so hashed paths would not be found after a restart.
			setting.setting_AssetBundleLoad.USE_HASH_OF_FILEPATH = false;

			var url = new GameObject("UrlTarget").AddComponent<UrlTarget>();
			url.Api = apiUrl;
			url.isAssetBundleFromServer = false;

			new GameObject("OnBoot").AddComponent<OnBoot>();
			new GameObject("Logger").AddComponent<Logger>();
			new GameObject("LocalPush").AddComponent<LocalPush>();
			new GameObject("AudioManager2").AddComponent<AudioManager2>();
			new GameObject("IconResManager").AddComponent<IconResManager>();
			new GameObject("CardResManager").AddComponent<CardResManager>();
			new GameObject("Develop_ApiCustomize").AddComponent<Develop_ApiCustomize>();
			new GameObject("launch").AddComponent<launch>();
		}
	}
}
