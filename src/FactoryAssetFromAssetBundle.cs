/*
 * Loads typed assets from bundles in the shared bundle table, and asks the table to fetch a bundle
 * that is neither loaded nor already requested. loadAsync is a coroutine that reports completion
 * through isLoaded and LoadAsyncResult, and shows and then hides a loading indicator through
 * LoadBase. The synchronous load methods and Contains use only bundles already in memory. The
 * component at the end runs a decorator on its own GameObject when it awakes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class FactoryAssetFromAssetBundle<T> where T : class{
    /// <summary>
    /// Static lock object, shared by every instance with the same T.
    /// </summary>
    private static System.Object hundler = new System.Object();
	public FactoryAssetFromAssetBundle(){
    }
    #region isLoading
    private float progress_max { get { return 1f; } }
    private float progress { get; set; }
    public bool isLoaded { get; set; }

    public T LoadAsyncResult { get; set;}
    #endregion
    #region Extensions
    /// <summary>
    /// Starts a prefab loader on the background frame and polls each frame until it reports loaded.
    /// </summary>
    public static IEnumerator Load(string bundlename, string prefabname, T result){
        var loader = new FactoryPrefabFromAssetBundle ();
        LocationEntityBase<BackGroundFrame>.getInstance ().StartCoroutine(loader.loadAsync(bundlename, prefabname, true, false));
        var loop = new TryLoop ().setMethod (
            () => !loader.isLoaded
        );
        while (loop.Next ())
            yield return true;
        result = loader.LoadAsyncResult as T;
    }
    #endregion
    /// <summary>
    /// Returns false when there is no controller, no path, or no loaded bundle; otherwise asks the
    /// bundle whether it holds path.
    /// </summary>
    public bool Contains(string name, string path){
        if (AssetBundleDLFromXML.instance == null) {
            Debug.LogError ("Missing asset of check Contains! \n ...{0},  {1}", name, path);
            return false;
        }
        if (String.IsNullOrEmpty (path)) {
            return false;
        }
        var ab = AssetBundleDLFromXML.instance.table (name);
        if (ab == null) {
            Debug.LogError ("Missing asset table!\n ...{0}", name);
            return false;
        }
        return ab.Contains (path);
    }
	public IEnumerator loadAsync(string name, string path, bool instantiate = true, bool showinfo = false){
        #region サウンド系の場合はロードしない
        // When sound downloads are off, sound bundles are skipped: isLoaded is set at once with no
        // result.
        var save = LocationDefault<BackGroundFrame>.getSaveInstance ();
        if (save != null) {
            var settings = save.Read<Savedata_OtherSettings> ();
            if (settings != null && !settings.sound_dl) {
                if (name.StartsWith("SE_")) { // 効果音
                    isLoaded = true;
                    LoadBase.isLoadingHidden(false, this);
                    yield break;
                }
                if (name.StartsWith("BGM_")) { // BGM
                    isLoaded = true;
                    LoadBase.isLoadingHidden(false, this);
                    yield break;
                }
                if (name.StartsWith("Voice_")) { // ボイス
                    isLoaded = true;
                    LoadBase.isLoadingHidden(false, this);
                    yield break;
                }
            }
        }
        #endregion

        LoadBase.isLoadingHidden (true, this);

		isLoaded = false;

        // These read the controller on every call, so they notice the bundle once it arrives;
        // isError counts an unknown handler as an error.
        System.Func<AssetBundle> getAsset = () => AssetBundleDLFromXML.instance.table (name);
        System.Func<bool> isReserve = () => 
            (AssetBundleDLFromXML.instance.hundle(name) != null && AssetBundleDLFromXML.instance.hundle(name).isLoadEntry);
        System.Func<bool> isMissing = () => getAsset() == null;
        System.Func<bool> isError = () => 
            AssetBundleDLFromXML.instance.hundle(name) != null ? AssetBundleDLFromXML.instance.hundle(name).isError : true;
		if(AssetBundleDLFromXML.instance == null){
            Debug.LogError ("Missing asset! \n ...{0},  {1}", name, path);
            isLoaded = true;
            LoadBase.isLoadingHidden (false, this);
            yield break;
		}

        // Starts a load only when the bundle is absent and no load entry is pending, so callers
        // asking for the same bundle do not start duplicate loads; a caller that finds a load
        // pending goes straight on.
        if (isMissing () && !isReserve ()) {
            bool isLoadFinished = false;
            AssetBundleDLFromXML.LoadFromKeys (new []{ name }, () => {
                isLoadFinished = true;
            }, showinfo);
            // Waits until the package arrives or its load has finished without it.
            while (isMissing () && !isLoadFinished) {
                yield return true;
            }
        }

        // キャッシュからのみのアセットが無い場合何もしない。
        if(String.IsNullOrEmpty(path)){
        }else if (!isError() && !isMissing () && !getAsset ().Contains (path)) {
            // Reached when the bundle is loaded without error but does not hold path; only a
            // warning is logged and no result is set.
            Debug.LogWarning ("Missing asset! \n ...{0}: {1} / {2}: {3}", name, getAsset (), path, 
                !isMissing () ? getAsset ().Contains (path).ToString () : "empty");
        }else{
            // Reached when the handler reports an error, the bundle is still missing, or the
            // bundle holds path. The bundle is looked up again each frame while it is null, and a
            // null table after the loop means it ended without one.
            lock (hundler) {
                AssetBundle table = null;
                var preload = new TryLoop ().setMethod (
                    () => (table = getAsset ()) == null
                );
                while (preload.Next ()) {
                    yield return true;
                }
                if (table == null) {
                    Debug.LogError ("Missing asset table!\n ...{0}", name);
                    isLoaded = true;
                    LoadBase.isLoadingHidden (false, this);
                    yield break;
                }
                // Requests path filtered by type T, and progress follows the request each frame
                // until it is done.
                AssetBundleRequest request = table.LoadAsync (path, typeof(T));
                if (request == null) {
                    Debug.LogWarning ("Missing asset request!\n ...{0},{1}", path, typeof(T));
                    isLoaded = true;
                    LoadBase.isLoadingHidden (false, this);
                    yield break;
                }
                var loop = new TryLoop().setMethod (
                    () => {
                        progress = request.progress;
                        return !request.isDone;
                    }
                );
                while (loop.Next())
                    yield return true;
                if (request.asset != null) {
                    // With instantiate the asset is cloned; otherwise the loaded object is just
                    // cast to T. A null asset leaves LoadAsyncResult unchanged.
                    LoadAsyncResult = instantiate ? (UnityEngine.Object.Instantiate (request.asset) as T) : UnInstantiate<T> (request.asset);
                } else {
                    Debug.LogWarning ("Missing asset! \n...{0},  {1}", name, path);
                }
            }
        }
        // Callers poll isLoaded, so it is set and the indicator hidden whatever the outcome.
        isLoaded = true;
        LoadBase.isLoadingHidden (false, this);
	}


    
	/// <summary>
	/// Synchronous loads from a bundle already in memory: a missing bundle is logged and gives
	/// null, and nothing is downloaded.
	/// </summary>
	public T0 load<T0>(string name, string path) where T0 : class{
        if (AssetBundleDLFromXML.instance.table (name) == null) {
			Debug.LogError("missing assetbundle at {0}", name);
			return null;
		}
        return AssetBundleDLFromXML.instance.table(name).Load(path, typeof(T0)) as T0;
    }
    public T load(string name, string path) {
        if (AssetBundleDLFromXML.instance.table (name) == null) {
            Debug.LogError("missing assetbundle at {0}", name);
            return null;
        }
        return AssetBundleDLFromXML.instance.table(name).Load(path, typeof(T)) as T;
    }

    #region Variables of UnityEngine
    public static T0 UnInstantiate<T0>(UnityEngine.Object target) where T0 : class{
        return target as T0;
    }
    #endregion
}
#region サブコンポーネントでのロード
/// <summary>
/// During Awake, builds a decorator with a UriElement whose find is set, and executes it on this
/// GameObject.
/// </summary>
public class VALVORIAFactoryAssetFromAssetBundle : MonoBehaviour{
    private string ThisComponentAs = "VALVORIADefault Execute On Don't Instantiate GameObject";

    public VALVORIAFactoryAssetFromAssetBundle(){

    }
    void Awake(){
        var decorator = new VALVORIADefault ();
        ILoadPrefabsDecorator load = decorator.Ready (null,
            new UriElement {
                find = "this 'find' is noInstantiate message"
            });
        load.Execute (this.gameObject);
    }
}
#endregion
