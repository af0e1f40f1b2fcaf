/*
 * Keeps one shared component that loads a bundle list document, turns the nodes under a chosen
 * index into handler entries, and loads those bundles through a coroutine. LoadXml must run first,
 * because it creates the list loader whose data get, Count and isLoaded read. get merges the
 * parsed handlers into the shared assets dictionary, picks the new ones into the setting's entries
 * and starts getToLoadListCoroutine, which waits on each handler in turn and then runs the
 * callback. A reserve list tracks bundle names still to be confirmed, and the static Unload
 * methods release bundles by key and then run a garbage collection spread over several frames.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class AssetBundleDLFromXML : MonoBehaviour {
    /// <summary>
    /// Filled by the AddList delegate that get installs, with handlers whose isUpdateCheck is true
    /// and no duplicates; get clears it before each run.
    /// </summary>
    public  List<ABundleHundler> NewAsset = new List<ABundleHundler>();
    /// <summary>
    /// Reads through instance, so a component must have run Awake before this is used.
    /// </summary>
    public static bool isNewAssetLoaded {
        get { 
            return instance.NewAsset.Count > 0;
        }
    }
    public static void NewAssetLoadedReset(){
        instance.NewAsset.Clear();
    }

    /// <summary>
    /// Set by the Awake of the most recent component and cleared by Reset, so it is null until a
    /// component exists.
    /// </summary>
    private static AssetBundleDLFromXML _instance;
    public static AssetBundleDLFromXML instance {
        get { 
            return _instance;
        }
    }

    public SaveGameList<ABSettingFormat, ABSettingSaveJsonData> SaveDataOfAssetBundleHistory {
        get{ 
            return SaveGameList<ABSettingFormat, ABSettingSaveJsonData>.read ();
        }
        set { 
            if (LoadAssetBundle.usingCreateFromType != LoadAssetBundle.CreateFrom.WWW) {
                SaveGameList<ABSettingFormat, ABSettingSaveJsonData>.store (value);
            }
        }
    }

    /// <summary>
    /// Shared bundle table keyed by bundle name; setAssets merges into it and getAssets hands out
    /// this same dictionary.
    /// </summary>
    private Dictionary<string, ABundleHundler> assets = new Dictionary<string, ABundleHundler> ();
    private ILoadXmlUser loader_instance { get; set; }
    private float progress;
    private float progress_max { get { return 1f; } }
    /// <summary>
    /// Component types that ClearLoaderHundles destroys on this GameObject.
    /// </summary>
    static List<Type> ClearLoaderList;
    static AssetBundleDLFromXML(){
        _instance = null;
        var typelist = new List<Type> ();
        typelist.Add (typeof(LoadAssetBundles_Containts));
        typelist.Add (typeof(LoadJsons_GetResourceDownloadSignedUrl));
        ClearLoaderList = typelist;
    }
    public static void Reset(){
        UnityEngine.GameObject.Destroy (_instance);
        _instance = null;
    }
    /// <summary>
    /// Stops every coroutine on the instance, so loads and unloads in progress end part way. It
    /// then removes the listed loader components and resets each handler's isLoadEntry so those
    /// bundles can be requested again. Caching is re-initialised even when no instance exists.
    /// </summary>
    public static void ClearLoaderHundles(){
        if (instance != null) {
            ABundleHundler.isStatickLoadEntry = null;
            instance.StopAllCoroutines ();
            foreach (var type in ClearLoaderList) {
                var components = instance.gameObject.GetComponents (type);
                foreach (var component in components) {
                    GameObject.Destroy (component);
                }
            }
            foreach (var hundler in getAssets ()) {
                hundler.Value.isLoadEntry = false;
            }
        }
        AssetBundleCacheIO.InitCaching ();
    }

    public static AssetBundleDLFromXML getController(Type type){
        // The type argument is not read. Returns the existing instance, or adds a new component to
        // the background frame's GameObject; the Awake of that new component then sets the
        // instance.
        return instance ?? LocationEntityBase<BackGroundFrame>.getInstance ().gameObject.AddComponent<AssetBundleDLFromXML> ();
    }

    void Awake(){
        _instance = this;
    }


    /// <summary>
    /// Records the requested list file, category and path type in assetBundleListSetting, which get
    /// later compares with the saved copy. The previous config is removed before setConfig so the
    /// list is read again rather than taken from an earlier loader.
    /// </summary>
    public void LoadXml(bool fromServer, string category, Action setListLoaded, Action setListMissing){
        var type = fromServer ? LoaderSetting.pathType.AssetBundleList_Of_WWW : LoaderSetting.pathType.AssetBundleList_Of_Local;
        var filename = LoaderSetting_Method.getApiPath (category, type, null);
        assetBundleListSetting = new AssetBundleListSetting ();
        assetBundleListSetting.filename = filename;
        assetBundleListSetting.category = category;
        assetBundleListSetting.type = type;
        // リストの強制読み込みがある場合、設定を削除。
        LoaderAttatch.RemoveConfig (filename);
        if (fromServer) {
            loader_instance = LoaderAttatch.setConfig<LoadXmls_AssetBundleList> (filename);
        } else {
            loader_instance = LoaderAttatch.setConfig<LoadXmls_AssetBundleList_OfLocal> (filename);
        }
        loader_instance.setAction (setListLoaded, setListMissing);
        loader_instance.Load (category);
    }
    /// <summary>
    /// Returns the live shared dictionary, so changes by callers affect every user. With no
    /// instance it returns a new empty dictionary that nothing keeps.
    /// </summary>
    public static Dictionary<string, ABundleHundler> getAssets(){
        return (instance != null) ? instance.assets : new Dictionary<string, ABundleHundler> ();
    }
        
    /// <summary>
    /// A key that is already present gets the new handler but keeps the old handler's loaded
    /// AssetBundle, so re-reading the list does not lose bundles already in memory. New keys are
    /// simply added.
    /// </summary>
    private static void setAssets(Dictionary<string, ABundleHundler> addList){
        if (addList.Count > 0) {
            foreach (var new_hundler in addList) {
                if (!instance.assets.ContainsKey (new_hundler.Key)) {
                    instance.assets.Add (new_hundler.Key, new_hundler.Value);
                } else {
                    // 読み込みが完了していた場合は取り残す。
                    var old_hundler = instance.assets[new_hundler.Key];
                    new_hundler.Value.assetbundle = old_hundler.assetbundle;
                    instance.assets [new_hundler.Key] = new_hundler.Value;
                }
            }
        }
    }

    /// <summary>
    /// Both return null for an unknown name; table also returns null when the handler exists but
    /// its bundle is not loaded.
    /// </summary>
    public ABundleHundler hundle(string name){
        return getAssets().ContainsKey (name) ? getAssets () [name] : null;
    }

    public AssetBundle table(string name){
        return getAssets().ContainsKey (name) ? getAssets () [name].assetbundle : null;
    }
    public bool isLoaded(){
        // Relies on LoadXml having run, since loader_instance is only set there.
        return loader_instance.isLoaded ();
    }

    [SerializeField]
    private IAssetBundleReloadSetting current_setting ;
    [SerializeField]
    private AssetBundleListSetting assetBundleListSetting;

    public static void UnloadWhitelisit (string[] dontUnloadkeys, bool bl = false, bool mustUnload = false){
        Debug.Log ("call UnloadWhitelisit ... {0}", dontUnloadkeys != null ? dontUnloadkeys.Length : 0);
        // A null or empty whitelist unloads everything through UnloadAll. Otherwise only keys
        // missing from the whitelist are unloaded, and nothing starts when every key is
        // whitelisted. Example: with keys A, B and C and the whitelist [B], A and C are unloaded.
        if (dontUnloadkeys == null || dontUnloadkeys.Length == 0) {
            UnloadAll (bl, mustUnload);
        } else if (getAssets ().Count > 0 && dontUnloadkeys.Length > 0 &&
            (from c in getAssets () where !dontUnloadkeys.Contains (c.Key) select c).ToArray ().Length > 0) {
            instance.StartCoroutine (instance._Unload (
                (from c in getAssets () where !dontUnloadkeys.Contains (c.Key) select c.Key
                ).ToArray (), bl, mustUnload));
        }

    }

    /// <summary>
    /// mustUnlinkBundle lets the unlink go ahead even when the KEEPLINK_NOTUNLOAD setting is on;
    /// nothing starts when the table is empty.
    /// </summary>
    public static void UnloadAll(bool bl = false, bool mustUnload = false, bool mustUnlinkBundle = false){
        if (getAssets ().Count > 0) {
            instance.StartCoroutine(instance._Unload (
                (from c in getAssets () select c.Key
                    ).ToArray(), bl, mustUnload, mustUnlinkBundle));
        }
    }
    /// <summary>
    /// Always forces the unload, so each handler's dontUnload flag is ignored.
    /// </summary>
    public static void Unload(string[] keys, bool bl = false){
        instance.StartCoroutine(instance._Unload (keys, bl, true));
    }

    IEnumerator _Unload(string[] keys, bool bl = false, bool mustUnload = false, bool mustUnlinkBundle = false)
    {
        // Advancing the GC sequence once here takes its first heap reading before any bundle is
        // released.
        IEnumerator _GCCollect = GCCollect ().GetEnumerator ();
        _GCCollect.MoveNext ();

        #region リンクを削除する。
        if (mustUnlinkBundle || !LoaderSetting.instance.setting_AssetBundleLoad.KEEPLINK_NOTUNLOAD) {
            if (getAssets ().Count > 0) {
                foreach (var key_value in getAssets ()) {
                    // A bundle is released only when its key is listed, it is loaded, and either
                    // mustUnload is set or its handler is not marked dontUnload. isLoadEntry is
                    // cleared so that a later request loads it again.
                    if (keys.Contains (key_value.Key) && key_value.Value != null && key_value.Value.assetbundle != null) {
                        if (mustUnload || !key_value.Value.dontUnload) {
                            if (UtilityAssetBundleLoading.develop) {
                                Debug.Log ("unload assetbundle as  {0}", key_value.Key);
                            }
                            Debug.Log ("===================== mustUnlinkBundle =====================");
                            key_value.Value.isLoadEntry = false;
                            key_value.Value.assetbundle.Unload (bl);
                            key_value.Value.assetbundle = null;
                        }
                    }
                }
            }
        }
        #endregion
        yield return true;
        // The rest of the GC sequence then runs one step per frame.
        while (_GCCollect.MoveNext ()) {
            yield return true;
        }
    }

    public static IEnumerable GCCollect()
    {
        // Each yield moves the next step to a later frame: a heap reading, unloading of unused
        // assets, a full collection that waits for finalizers, and a second reading that is logged
        // in develop mode.
        var from = getHeap ();
        yield return true;
        Resources.UnloadUnusedAssets ();
        yield return true;
        GC.Collect ();
        GC.WaitForPendingFinalizers ();
        yield return true;
        var to = getHeap ();
        if (UtilityAssetBundleLoading.develop) {
            Debug.Log ("called GC.Collect()  ...\nfrom: {0} / to:{1}", from, to);
        }
        yield return true;
    }
    static private string getHeap(){
        return "totalmemory:" + GC.GetTotalMemory (false) + "(heap:" + UnityEngine.Profiler.usedHeapSize / (1024 * 1024) + "MB)";
    }

    /// <summary>
    /// Count the specified index and nodename.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="nodename">Nodename.</param>
    public int Count(string index, string nodename){
        // Assumes the index node exists in the loaded list, and counts its children that match
        // nodename.
        var from_node = loader_instance.data.SelectSingleNode (LoadUri.getSelectNodeString (index));
        return from_node.SelectNodes (nodename).Count;
    }

    /// <summary>
    /// Bundle names still to be confirmed; Value becomes true once getToLoadListCoroutine has
    /// processed that handler.
    /// </summary>
    [SerializeField]
    private List<ReserveStatus> _reserve_collection = new List<ReserveStatus>();

    [Serializable]
    public class ReserveStatus{
        public string Key;
        public bool Value;
    }

    /// <summary>
    /// Sent as the second AddList argument: Recover for handlers that can be downloaded, Versionup
    /// for handlers that need an update check.
    /// </summary>
    public enum AddDownloadType {
        None = 0,
        NewEntry = 1,
        Versionup = 2,
        Recover = 3,
    }

    public static List<ReserveStatus> information_reserve_collection{
        get{
            // With no instance, a new empty list is returned on each call, so the Add and Set
            // helpers then change nothing that lasts.
            return instance != null ? instance._reserve_collection : new List<ReserveStatus>();
        }
    }
    public static bool information_reserve_collection_ContainsKey(string key){
        foreach (var reserve in information_reserve_collection) {
            if (reserve.Key == key) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Updates every entry with this key, and does nothing when the key is absent.
    /// </summary>
    public static void information_reserve_collection_Set(string key, bool bl){
        foreach (var reserve in information_reserve_collection) {
            if (reserve.Key == key) {
                reserve.Value = bl;
            }
        }
    }

    /// <summary>
    /// Adds only when the key is not already present, which keeps the keys unique.
    /// </summary>
    public static void information_reserve_collection_Add(string key, bool value = false){
        foreach (var reserve in information_reserve_collection) {
            if (reserve.Key == key) {
                return ;
            }
        }
        information_reserve_collection.Add (new ReserveStatus () {
            Key = key,
            Value = value
        });
    }

    /// <summary>
    /// Inspector menu action that logs the count and each reserve entry.
    /// </summary>
    [ContextMenu("get_Information_reserve_collection")]
    void get_Information_reserve_collection(){
        Debug.Log ("information_reserve_collection? {0}", information_reserve_collection.Count);
        foreach (var information in information_reserve_collection) {
            Debug.Log ("...{0}/ {1}", information.Key, information.Value);
        }
    }
    /// <summary>
    /// Reads the list's version data, may stop to offer a cache clean on a version change, and
    /// otherwise builds handlers for the index and starts loading those that are new.
    /// </summary>
    public void get(Action callback, string index, string nodename, IAssetBundleReloadSetting setting){
        var urlTarget = LoaderSetting_Method.urltarget_instance;
        // The current time in ticks is the cache key unless the list supplies one below.
        urlTarget.BUNDLE_CACHE_KEY = DateTime.Now.Ticks.ToString();
        var from_node = loader_instance.data.SelectSingleNode (LoadUri.getSelectNodeString (LoaderSetting.assetbundle_content_major_version));
        var from_node2 = loader_instance.data.SelectSingleNode (LoadUri.getSelectNodeString (LoaderSetting.assetbundle_content_cache_key));
        
        if (from_node != null) {
            if (from_node.SelectNodes (nodename).Count > 0) {
                // Takes the first attribute of the first node that matches nodename.
                LoaderSetting_Method.urltarget_instance.BUNDLE_MAJOR_VERSION = from_node.SelectSingleNode (nodename).Attributes[0].Value;
            }
        }
        
        if (from_node2 != null) {
            if (from_node2.SelectNodes (nodename).Count > 0) {
                LoaderSetting_Method.urltarget_instance.BUNDLE_CACHE_KEY = from_node2.SelectSingleNode (nodename).Attributes [0].Value;
            }
        }
        AssetBundleListSetting def = null;
        // For any index other than preload, compares with the saved list setting. The setting is
        // stored when no copy is saved yet, or when the saved copy has a major version in the same
        // category that differs from the new one.
        if (index != LoaderSetting.instance.assetBundleContentsStrings.assetbundle_content_preloadid) {
            assetBundleListSetting.BUNDLE_MAJOR_VERSION = LoaderSetting_Method.urltarget_instance.BUNDLE_MAJOR_VERSION;
            assetBundleListSetting.BUNDLE_CACHE_KEY = LoaderSetting_Method.urltarget_instance.BUNDLE_CACHE_KEY;
            assetBundleListSetting.index = index;
            assetBundleListSetting.saved = false;
            def = LocationDefault<BackGroundFrame>.getSaveInstance ().Read<AssetBundleListSetting> ();
            if (def == null || def.isUpdateble (assetBundleListSetting)) {
                assetBundleListSetting.saved = true;
                LocationDefault<BackGroundFrame>.getSaveInstance ().Store<AssetBundleListSetting> (assetBundleListSetting);
            }
        }

        // Only a version change against an existing saved copy gets here, because a first run
        // saves but goes on. The message is split on commas for the dialog, its action closes the
        // dialog and cleans the cache, and this call loads nothing.
        if (def != null && assetBundleListSetting.saved) {
            DialogController.setActive (AutoCacheReloadMessage ().Split(','), () => {
                DialogController.setActive(false, () => {
                    UtilityAssetBundleLoading.CleanCache();
                });
            });
            return;
        }

        #region AssetBundle欄がなければ終了。
        var from = loader_instance.data.SelectSingleNode (LoadUri.getSelectNodeString (index));
        // With no node for the index, or no matching child nodes, no handlers are built and the
        // callback never runs.
        if (from == null) {
            return;
        }
        if (from.SelectNodes (nodename).Count < 1) {
            return ;
        }
        #endregion

        var bundlelist = new Dictionary<string, ABundleHundler> ();
        foreach (XmlElement target_node in from.SelectNodes(nodename)) {
            var hundler = new ABundleHundler().Set(target_node);
            // A name repeated within one list makes Dictionary.Add throw.
            bundlelist.Add (hundler.name, hundler);
        }


        setAssets (bundlelist);

        foreach (var addList in bundlelist) {
            if (setting.entries.ContainsKey (addList.Key)) {
                // 上に残っている古いセッティングと被っている場合は、
                // 古いやつのままにしておく。
            } else {
                // Only new names are attached to this setting, and only those that pass
                // isEntrieSafe are queued.
                addList.Value.SetSetting (setting);
                // load対象のリストを作る。
                if (addList.Value.isEntrieSafe ()) {

                    #region サウンド系のダウンロードを行わない場合。
                    // When the saved settings turn sound downloads off, bundles whose names start
                    // with SE_, BGM_ or Voice_ are left out of entries, though they stay in the
                    // shared table.
                    var saveInterface = LocationDefault<BackGroundFrame>.getSaveInstance ();
                    if (saveInterface != null) {
                        var isSoundDl = saveInterface.Read<Savedata_OtherSettings> ();
                        if (isSoundDl != null && !isSoundDl.sound_dl) {
                            if (addList.Value.name.StartsWith("SE_")) { // 効果音
                                continue;
                            }
                            if (addList.Value.name.StartsWith("BGM_")) { // BGM
                                continue;
                            }
                            if (addList.Value.name.StartsWith("Voice_")) { // ボイス
                                continue;
                            }
                        }
                    }
                    #endregion

                    setting.entries.Add (addList.Key, addList.Value);
                }
            }
        }
        // NewAsset is rebuilt for this run; getToLoadListCoroutine calls AddList for each handler
        // it flags.
        NewAssetLoadedReset ();
        setting.AddList = (ss, tp) => {
            if(ss.isUpdateCheck()){
                if(!NewAsset.Contains(ss)){
                    NewAsset.Add(ss);
                }
            }
        };
        setting.callback = callback;



        StartCoroutine (getToLoadListCoroutine(setting));
    }

    private string AutoCacheReloadMessage(){
        return Messages.get (LocationEntityBase<BackGroundFrame>.getInstance().transform);
    } 

    /// <summary>
    /// Loads from keys.
    /// </summary>
    /// <param name="keys">Keys.</param>
    public static void LoadFromKeys(string[] keys, Action callback, bool view_information = true){
        Debug.Log ("<color=#12FF00>1.load keys at...{0}, {1}</color>", String.Join(", ", keys), view_information);
        // Loads handlers that are already in the table and whose names are in keys; names not in
        // the table are skipped. The request goes to the server unless keys include the preload
        // bundle name.
        IAssetBundleReloadSetting setting = new IAssetBundleReloadSetting (true, IAssetBundleReloadSetting.loadType.AllReloadAsset) {
            fromServer = !keys.Contains (LoaderSetting.instance.setting_AssetBundleFilename.preload_asset),
            isShowGauge = view_information,
            isCacheAccesss = true,
            access = IAssetBundleReloadSetting.accessFrom.FactoryAsset
        };

        setting.entries = getAssets ().Where(
            c => keys.Contains(c.Key)
        ).ToDictionary (c => c.Key, c => {
            c.Value.SetSetting(setting);
            return c.Value;
        });
        // AddList does nothing here, so NewAsset is left as it is.
        setting.AddList = (ss, tp) => {
        };
        setting.callback = callback;
        instance.StartCoroutine (instance.getToLoadListCoroutine (setting));
    }
    /// <summary>
    /// Goes through the entries one at a time. Handlers that can be downloaded are opened and
    /// reported as Recover; other handlers that need an update check are marked reloadable and
    /// reported as Versionup. For each opened handler, its own coroutine is started and this one
    /// polls every frame until it reports loaded, so bundles load one after another. Each handler
    /// is then marked confirmed, and the callback runs after the last entry.
    /// </summary>
    private IEnumerator getToLoadListCoroutine(IAssetBundleReloadSetting setting){
        Debug.Log ("<color=#f00000>setting {0} </color>", string.Join("/ ", setting.entries.Select(c=>c.Key).ToArray()));
        current_setting = setting;
        // 避難先に挿入。
        setReserveList (setting);

        foreach (var hasher in setting.entries.Values) {
            if (hasher.isDownloadable ()) {
                hasher.isOpenAssetBundle = true;
                hasher.Addfrom = ABundleHundler.AddType.isToLoadCoroutine_ResultGet;
                setting.AddList (hasher, AssetBundleDLFromXML.AddDownloadType.Recover);
            } else if (hasher.isUpdateCheck ()) {
                hasher.isReloadable = true;
                hasher.Addfrom = ABundleHundler.AddType.none;
                setting.AddList (hasher, AssetBundleDLFromXML.AddDownloadType.Versionup);
            }

            hasher.UpdateCache();

            if (hasher.isOpenAssetBundle) {
                StartCoroutine (hasher.isToLoadCoroutine ());
                while (!hasher.isToLoadCoroutine_Loaded) {
                    
                    yield return true;
                }
            }
            // 確認が完了のラベルをつける。
            information_reserve_collection_Set (hasher.name, true);
        }
        if (DialogLoadingController.getInstance () != null) {
            DialogLoadingController.getInstance ().isAllDownload = false;
        }
        // コールバック
        setting.callback ();
        yield break;
    }

    /// <summary>
    /// The reserve list is cleared only when every entry is already confirmed, so unconfirmed names
    /// from a run that stopped early carry over. Each handler that can be downloaded and is not yet
    /// listed is then added unconfirmed.
    /// </summary>
    private void setReserveList(IAssetBundleReloadSetting setting){
        // 避難処理をクリアする。
        if (information_reserve_collection.Count > 0) {
            if ((from c in information_reserve_collection where c.Value == false select c).Count () == 0) {
                information_reserve_collection.Clear ();
            }
        }
        // 避難処理を作る。
        foreach (var hasher in setting.entries.Values) {
            if (hasher.isDownloadable () && !information_reserve_collection_ContainsKey (hasher.name)) {
                information_reserve_collection_Add (hasher.name);
            }
        }
    }

    /// <summary>
    /// Replaces the history entries named assetname with a record built from setting, then writes
    /// the list back through the property.
    /// </summary>
    public void setToLoadList(string assetname, ABundleHundler setting){
        var list = SaveDataOfAssetBundleHistory;
        if (list.list.Count > 0) {
            for (int i = 0; i < list.list.Count; i++) {
                var oldSetting = list.list.ElementAt (i);
                if (assetname == oldSetting.name) {
                    list.list.RemoveAt (i);
                }
            }
        }
        list.list.Add (new ABSettingFormat ().Set (setting));
        SaveDataOfAssetBundleHistory = list;
    }
    public void OnDestroy(){
        if (loader_instance != null) {
            // Destroys the list loader's GameObject together with this component.
            Destroy (loader_instance.gameObject);
        }
    }
}

/// <summary>
/// Saved description of the last list that was loaded; get compares a fresh one with the stored
/// copy.
/// </summary>
[Serializable]
public class AssetBundleListSetting : ISavedata{
    public bool saved; 
    public string index;
    public string BUNDLE_MAJOR_VERSION;
    public string BUNDLE_CACHE_KEY;
    public string filename;
    public string category;
    public LoaderSetting.pathType type;

    public bool isUpdateble(AssetBundleListSetting s){
        // Called on the saved copy. Example: saved version 2 and new version 3 in the same
        // category give true, and an empty saved version always gives false.
        return !String.IsNullOrEmpty (BUNDLE_MAJOR_VERSION) && s.category == category && s.BUNDLE_MAJOR_VERSION != BUNDLE_MAJOR_VERSION;
    }
    public bool isMatch(AssetBundleListSetting s){
        // Compares the file names only.
        return s.filename == filename;
    }
}
