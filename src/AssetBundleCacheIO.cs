/*
 * Keeps downloaded asset bundle bytes as files under persistentDataPath/Cache, named by a hash of
 * the factory's name, and deletes that directory now or after a delay. The static methods reach an
 * instance attached to BackGroundFrame's object, which allows a delayed Invoke. executeCacheClear
 * skips deletion when files are kept and no forced clear was requested, then removes its own
 * component.
 */
using UnityEngine;
using System.IO;

public class AssetBundleCacheIO : MonoBehaviour {

    /// <summary>
    /// 経由するゲームオブジェクトを指定する必要があるため、
    /// インスタンス取得は強制的にこのプロパティ経由になっています。
    /// </summary>
    private static GameObject component_target
    {
        get { return LocationEntityBase<BackGroundFrame>.getInstance().gameObject;}
    }
	
	private static AssetBundleCacheIO component {
		get {
            // Any existing instance is destroyed and a new one added, so each read gives a fresh
            // component whose fixCacheClear starts false.
            var result = component_target.GetComponent<AssetBundleCacheIO>();
            if (result != null) GameObject.Destroy(result);
			return component_target.AddComponent<AssetBundleCacheIO>();
		}
	}

/// <summary>
/// ファイルパスつくり
/// </summary>
/// <returns>PersistentDirectory直下のCacheにある名前をハッシュ化したpath</returns>
/// <param name="factory">Factory.</param>
    public static string cacheFilePath(WWWFactory factory) {
        return cacheFilePath( factory.Name );
    }	

    private static string cacheFilePath(string name) {
		// A name gives "<persistentDataPath>/Cache/<hash>.tmp".
		return string.Format("{0}/{1}.tmp", cacheDirectory , LoaderSetting_Method.getHash (name));
	}

/// <summary>
/// ファイルの格納場所
/// </summary>
/// <value>The cache directory.</value>
    private static string cacheDirectory {
		get {
			return string.Format("{0}/Cache", Application.persistentDataPath);
		}
	}

    public static void Store(WWWFactory factory, byte[] data) {
		Ready();

		// The directory is created on the first store that finds it missing.
		if (!Directory.Exists(cacheDirectory)) {
			Directory.CreateDirectory(cacheDirectory);
			InitCaching();
		}
		File.WriteAllBytes(cacheFilePath(factory), data);
	}

    public static void InitCaching() {
		if (Directory.Exists(cacheDirectory)) {
			Debug.Log("<color=#ffffff>SetNoBackupFlag</color>");
		}
	}

/// <summary>
/// このオブジェクトへの参照をなくします。
/// </summary>
	public static void Ready() {
		GameObject.Destroy (component);
	}

    public static void Clear(WWWFactory factory) { }

    /// <summary>
    /// Runs executeCacheClear after ASSETBUNDLE_DELETE_TIME seconds.
    /// </summary>
    public static void Clear() { component.Invoke("executeCacheClear"  , LoaderSetting.instance.ASSETBUNDLE_DELETE_TIME ); }
	
    public static void ClearNow(bool fix = false) {
        var cs = component;
        // A true flag forces deletion even when cache files are set to be kept.
        cs.fixCacheClear = fix;
        cs.executeCacheClear();
    }

    private bool fixCacheClear = false;

	private void executeCacheClear(){
		Debug.Log("[!] AssetBundleCacheIO.executeCacheClear");
		if (fixCacheClear || !LoaderSetting.instance.ASSETBUNDLE_KEEP_CACHEFILE) {
			if (Directory.Exists(cacheDirectory)) {
                try {
                    Directory.Delete(cacheDirectory, true);
                }
                catch (System.Exception e) {
                    Debug.LogWarning(e);
                }
			}
		}
        // The component removes itself whether or not anything was deleted.
        Destroy(this);
    }

/// <summary>
/// ファイルへのPath
/// </summary>
    public static string getPath(WWWFactory factory) {
        return cacheFilePath(factory);
    }

/// <summary>
/// WWW経由でファイルを取得するためのPath
/// file://protocolの形にします。
/// </summary>
    public static string getWWWPath(WWWFactory factory) {
        return string.Format("file://{0}", cacheFilePath(factory));
    }

/// <summary>
/// ファイルの存在確認
/// キャッシュファイルを保持しない設定の場合はtrue
/// </summary>
    public static bool cacheExists(ABSettingFormat save) {
        // When cache files aren't kept, this always reports true.
        bool ret = true;
        if ( LoaderSetting.instance.ASSETBUNDLE_KEEP_CACHEFILE ) {
            ret = File.Exists(cacheFilePath(save.name));
        }
        return ret;
    }
}
