/*
 * Loads asset bundles described by XML entries and decides whether each bundle must be downloaded
 * or can come from the local cache. Set fills a handler from an XML element, and the
 * isUpdateCheck, isDownloadable and isEntrieSafe checks compare it with the saved history record
 * that has the same name. isToLoadCoroutine then loads the bundle, either from the local cache or
 * through a loader component, and records whether a download is still needed. Per-name cache
 * holders live in a static dictionary under one shared root GameObject, so every handler with the
 * same name reuses the same holder. Static state also controls the loading dialog and lets only
 * one handler load at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

[Serializable]
public class ABundleHundler
{
	/// <summary>
	/// Attribute names read by Set; names ending in "__" are turned into platform-specific keys by
	/// getAttributeKey.
	/// </summary>
	enum ASSETBUNDLE_DL_ATTRIBUTES
	{
		value,
		version,
		CRC__,
		CONTENTS_CRC__,
		dontUnload,
		Preload,
	}

	public bool isCacheAccesss = true;

	/// <summary>
	/// Mirrors name and is assigned only in Set.
	/// </summary>
	[SerializeField]
	string Key;
	/// <summary>
	/// Holds the text "crc / contents_crc" built in Set, for example crc 12 and contents_crc 34
	/// give "12 / 34".
	/// </summary>
	[SerializeField]
	string _contents_crc;
	[SerializeField]
	public AddType Addfrom;
	public enum AddType
	{
		none,
		isToLoadCoroutine_Ready,
		isToLoadCoroutine_ResultGet,
		unsaveHundle,
	}
	/// <summary>
	/// The handler currently running the cache or download step of isToLoadCoroutine; other
	/// handlers wait while it is non-null, so only one such step runs at a time across all
	/// handlers.
	/// </summary>
	public static ABundleHundler isStatickLoadEntry;
	/// <summary>
	/// Per-instance guard: when isToLoadCoroutine is started twice on the same handler, the second
	/// run waits for the first to finish.
	/// </summary>
	public bool isLoadEntry;

	public bool isError;
	public bool dontUnload;
	/// <summary>
	/// Component type added for loading; Set chooses it, and cache_holder and isToLoadCoroutine add
	/// components of this type, so Set must run first.
	/// </summary>
	public Type loader;
	public string name;
	public int version;
	public uint crc;
	public uint contents_crc;
	public AssetBundle assetbundle;

	public bool checksetting_assigned = false;
	public bool checksetting_ShowGauge;
	public IAssetBundleReloadSetting.accessFrom checksetting_AccessFrom;
	public IAssetBundleReloadSetting.loadType checksetting_LoadType;

	public static object ABundleHundlerLocker = new object();
	/// <summary>
	/// One cache holder per bundle name, shared by all handlers; caching_root_remove clears it.
	/// </summary>
	private static Dictionary<string, LoadAssetBundles_Containts> cache_holder_collection = new Dictionary<string, LoadAssetBundles_Containts>();

	/// <summary>
	/// Creates the holder on first access as a child of caching_root, named after the bundle, with
	/// a component of the loader type. Reading this property therefore has the side effect of
	/// creating the holder.
	/// </summary>
	private LoadAssetBundles_Containts cache_holder
	{
		get
		{
			if (!cache_holder_collection.ContainsKey(name))
			{
				GameObject obj = new GameObject(name);
				obj.transform.parent = caching_root.transform;
				LoadAssetBundles_Containts loader = obj.AddComponent(this.loader) as LoadAssetBundles_Containts;
				loader.isCacheLoader = true;
				cache_holder_collection.Add(name, loader);
			}
			return cache_holder_collection[name];
		}
	}
	public bool isReloadable;

	/// <summary>
	/// Runs only when isReloadable is set and a holder exists. It destroys the holder, clears the
	/// stored result so isToLoadCoroutine runs again, and unloads the bundle while keeping assets
	/// already loaded from it.
	/// </summary>
	private void reset_cache_holder()
	{
		if (isReloadable && cache_holder_collection.ContainsKey(name))
		{
			LoadAssetBundles_Containts cache = cache_holder_collection[name];
			UnityEngine.GameObject.Destroy(cache.gameObject);
			isReloadable = false;
			cache_holder_collection.Remove(name);
			isToLoadCoroutineResult = null;
			if (assetbundle != null) assetbundle.Unload(false);
		}
	}

	/// <summary>
	/// After the reset, reading cache_holder builds a fresh holder and points it back at this
	/// handler.
	/// </summary>
	public void UpdateCache()
	{
		reset_cache_holder();
		cache_holder.assetbundle = this;
	}
	/// <summary>
	/// Returns null for names that have no holder yet, and unlike cache_holder it never creates
	/// one.
	/// </summary>
	public static LoadAssetBundles_Containts getCacheHolder(string accessname)
	{
		return cache_holder_collection.ContainsKey(accessname) ? cache_holder_collection[accessname] : null;
	}

	public bool isOpenAssetBundle = false;

	[SerializeField]
	private isToLoadCoroutineResultData isToLoadCoroutineResult;

	[System.Serializable]
	public class isToLoadCoroutineResultData
	{
		public bool toLoad;
	}

	/// <summary>
	/// Blank or missing attributes become null in GetAttribute, so the ?? defaults apply; a missing
	/// version parses as "0" and gives 0. Non-numeric or non-boolean text throws from Parse.
	/// </summary>
	public ABundleHundler Set(XmlElement p)
	{
		name = GetAttribute(p, getAttributeKey(ASSETBUNDLE_DL_ATTRIBUTES.value));
		version = int.Parse(GetAttribute(p, getAttributeKey(ASSETBUNDLE_DL_ATTRIBUTES.version)) ?? "0");
		crc = uint.Parse(GetAttribute(p, getAttributeKey(ASSETBUNDLE_DL_ATTRIBUTES.CRC__)) ?? "0");
		contents_crc = uint.Parse(GetAttribute(p, getAttributeKey(ASSETBUNDLE_DL_ATTRIBUTES.CONTENTS_CRC__)) ?? "0");

		loader =
				LoaderSetting_Method.isDLFromServerAssetBundle(name) ?
				typeof(LoadAssetBundles_WWWContaints) :
				typeof(LoadAssetBundles_Containts);

		bool boolPartRoad
			= bool.Parse(GetAttribute(p, getAttributeKey(ASSETBUNDLE_DL_ATTRIBUTES.dontUnload)) ?? "false");

		// The bundle is also kept loaded when its name ends with "Preload", whatever the attribute
		// says.
		dontUnload
			= boolPartRoad || name.EndsWith(getAttributeKey(ASSETBUNDLE_DL_ATTRIBUTES.Preload));

		Key = name;

		_contents_crc = string.Format("{0} / {1}", crc, contents_crc);

		return this;
	}

	/// <summary>
	/// Returns false for a record with another name. For a matching record it returns true when the
	/// version or either CRC differs, or when the cached file is gone; otherwise it returns true
	/// only if caching is not in use for this name.
	/// </summary>
	public bool isToLoad(ABSettingFormat save)
	{
		if (name == save.name)
		{
			bool isLoadFile =
			  (save.version != version) ||
			  (save.crc != crc) ||
			  (save.contents_crc != contents_crc) ||
			  (!AssetBundleCacheIO.cacheExists(save));
			if (isLoadFile) return isLoadFile;

			return !IsCachingUsed(name);
		}

		return false;
	}
	
	/// <summary>
	/// A holder whose handler reports a new or updated asset counts as not cached. Otherwise the
	/// holder's checked result is used, or def when it has not been checked.
	/// </summary>
	public static bool IsCachingUsedFromWWWFactory(string accessname, bool def = true)
	{
		LoadAssetBundles_Containts hundle = getCacheHolder(accessname);

		if (hundle != null && hundle.assetbundle.isNewOrUpdateAsset()) return false;

		if (hundle != null && hundle.IsCacheChecked)
		{
			return hundle.IsCachingUsed;
		}
		return def;
	}

	public static bool IsCachingUsed(string accessname, bool def = true)
	{
		LoadAssetBundles_Containts hundle = getCacheHolder(accessname);
		// The name UI_Preload always reports that caching is not used, which makes isToLoad true
		// for it.
		if (accessname == "UI_Preload")
		{
			return false;
		}
		if (hundle != null && hundle.IsCacheChecked)
		{
			return hundle.IsCachingUsed;
		}
		return def;
	}

	public bool isToLoadCoroutine_isCacheChecked
	{
		get
		{
			// Reading cache_holder creates the holder if it is missing, so the null test never
			// fails here.
			return cache_holder != null && cache_holder.IsCacheChecked;
		}
	}
	public bool isToLoadCoroutine_Loaded
	{
		get
		{
			if (isToLoadCoroutineResult == null) return false;
			return true;
		}
	}
	/// <summary>
	/// Valid only after isToLoadCoroutine_Loaded is true, because the result object is null before
	/// that.
	/// </summary>
	public bool isToLoadCoroutine_ResultGet
	{
		get
		{
			return isToLoadCoroutineResult.toLoad;
		}
	}

	/// <summary>
	/// Marks the holder as checked and cached, so a later isToLoadCoroutine skips loading and
	/// records toLoad as false.
	/// </summary>
	public void setToLoad()
	{
		LoadAssetBundles_Containts gc = null;
		gc = cache_holder;
		gc.path = gc.getPath(name);
		gc.assetbundle = this;
		gc.IsCacheChecked = true;
		gc.IsCachingUsed = true;
	}

	/// <summary>
	/// Hides the loading information when loading is done or a dialog is open, and shows it for g
	/// otherwise. It returns result unchanged so it can be used directly as the TryLoop condition.
	/// </summary>
	bool isDoneAndShowNowLoading(LoadAssetBundles_Containts g, bool result)
	{
		if (result)
		{
			information_hidden();
		}
		else if (DialogController.IsActiveDialog)
		{
			information_hidden();
		}
		else
		{
			information(g);
		}
		return result;
	}


	/// <summary>
	/// Fills the checksetting fields that isEntrieSafe and isDownloadable read.
	/// </summary>
	public void SetSetting(IAssetBundleReloadSetting setting)
	{
		isCacheAccesss = setting.isCacheAccesss;
		checksetting_ShowGauge = setting.isShowGauge;
		checksetting_AccessFrom = setting.access;
		checksetting_LoadType = setting.type;
		checksetting_assigned = true;
	}

	/// <summary>
	/// Returns at once when a result already exists. Otherwise it waits for any earlier run on the
	/// same handler, loads the bundle if the holder is unchecked, and stores toLoad as the opposite
	/// of the holder's IsCachingUsed.
	/// </summary>
	public IEnumerator isToLoadCoroutine()
	{
		isOpenAssetBundle = false;
		if (isToLoadCoroutine_Loaded) yield break;



		string loading = "ABundleHundler.isToLoadCoroutine";
		// The tag passed here must match the one in the closing isLoading(false) call.
		LoadBase.isLoading(true, loading);

		LoadAssetBundles_Containts gc = cache_holder;

		// A yield inside lock compiles into the iterator; waiting is really done by the
		// isLoadEntry flag: a later caller spins until the first one has finished.
		lock (ABundleHundlerLocker)
		{
			while (true)
			{
				if (isLoadEntry)
				{
					while (isLoadEntry) yield return true;
					// The first run may have filled or replaced the holder, so it is read again
					// here.
					gc = cache_holder;
					Debug.Log("[isToLoadCoroutine] 重複待機 .while end @{0}: IsCacheChecked: {1}", name, gc.IsCacheChecked);
					break;
				}
				isLoadEntry = true;
				break;
			}
		}

		if (!gc.IsCacheChecked)
		{
			
			lock (ABundleHundlerLocker)
			{
				// Path and owner are set before the wait, so the holder is ready once this handler
				// takes the static slot.
				gc.path = gc.getPath(name);
				gc.assetbundle = this;
				while (isStatickLoadEntry != null) yield return true;
				isStatickLoadEntry = this;
			}

			LoadAssetBundle.CreateRequestFromByte assetbundleCache = null;
			if (!isCacheAccesss)
			{
				Debug.Log("<color=#9655FF>1. !isCacheAccesss @ {0}</color>", name);
			}
			else if (!isNewOrUpdateAsset() || isPreload())
			{
				Debug.Log("<color=#9600FF>1. LoadFromLocalCache... @ {0}</color>", name);
				assetbundleCache = LoadAssetBundle.LoadFromLocalCache(new WWWFactory(gc));
				TryLoop loop = new TryLoop(0).setMethod(() =>
				{
					if (!isDoneAndShowNowLoading(gc, assetbundleCache.isDone)) return true;
					return false;
				});

				while (loop.Next()) yield return true;
				Debug.Log("<color=#9600FF>2. LoadFromLocalCache... {0} ...isDone</color>", name);
			}

			// With cache access off and an unchanged asset, nothing is loaded and the holder stays
			// unchecked.
			if (!isCacheAccesss && !isNewOrUpdateAsset())
			{
				Debug.Log("<color=#9600FF>7. AssetBundle... : {0} ...having</color>", name);
			}
			else if (assetbundleCache == null || assetbundleCache.assetBundle == null)
			{
				Debug.Log("<color=#FF00EA>4. AssetBundle.Load : {0} ...OnDownload</color>", name);
				LoadAssetBundles_Containts mainload = gc.gameObject.AddComponent(loader) as LoadAssetBundles_Containts;
				mainload.Load(this);
				TryLoop loop = new TryLoop(0).setMethod(() =>
				{
					if (!isDoneAndShowNowLoading(mainload, mainload.isLoaded())) return true;
					return false;
				});

				while (loop.Next()) yield return true;
				gc.assetbundle.assetbundle = mainload.data;
				gc.IsCachingUsed = (mainload.data != null);
				gc.IsCacheChecked = true;
				// Only the temporary component is destroyed; the holder and its GameObject remain.
				GameObject.Destroy(mainload);
				Debug.Log("<color=#FF00EA>5. AssetBundle.Load : {0} ...ok</color>", name);
			}
			else if (assetbundleCache != null)
			{
				Debug.Log("<color=#9600FF>6. AssetBundle.Load : {0} ...OnCache</color>", name);
				gc.assetbundle.assetbundle = assetbundleCache.assetBundle;
				gc.IsCachingUsed = (assetbundleCache.assetBundle != null);
				gc.IsCacheChecked = true;
			}
			else
			{
				Debug.Log("<color=#9600FF>7. AssetBundle... : {0} ...NoAsset</color>", name);
			}

			isToLoadCoroutineResult = new isToLoadCoroutineResultData()
			{
				toLoad = !gc.IsCachingUsed
			};

			// Registers the result, frees the static slot so other handlers can proceed, and
			// copies the bundle to the handler registered under this name.
			AssetBundleDLFromXML.instance.setToLoadList(name, this);
			isStatickLoadEntry = null;
			AssetBundleDLFromXML.instance.hundle(name).assetbundle = assetbundle;
		}
		else if (isToLoadCoroutineResult == null)
		{
			isToLoadCoroutineResult = new isToLoadCoroutineResultData()
			{
				toLoad = !gc.IsCachingUsed
			};
		}

		isLoadEntry = false;
		LoadBase.isLoading(false, loading);
	}

	private static IEnumerator setActiveFalse_Last;
	/// <summary>
	/// Waits the configured delay, then checks once per frame until isToActiveFalse holds, and only
	/// then hides the loading dialog.
	/// </summary>
	public static IEnumerator setActiveFalse()
	{
		yield return new WaitForSeconds(LoaderSetting.loader_remove_latetime);
		while (true)
		{
			if (isToActiveFalse())
			{
				DialogLoadingController.setActive(false);
				break;
			}
			yield return true;
		}
	}

	public static bool isToActiveFalse()
	{
		// True when no reserve entry has a false value, including when the collection is empty, or
		// when a dialog is open.
		return AssetBundleDLFromXML.information_reserve_collection.Where((c) => { return !c.Value; }).Count() == 0 || DialogController.IsActiveDialog;
	}

	enum LastInfoShowBool
	{
		none,
		onTrue,
		onFalse,
	}
	/// <summary>
	/// Static, so repeated show or hide calls from any handler are skipped until the state changes.
	/// </summary>
	private static LastInfoShowBool lastInfoShowBool = LastInfoShowBool.none;

	void information_hidden()
	{
		if (lastInfoShowBool == LastInfoShowBool.onFalse) return;
		lastInfoShowBool = LastInfoShowBool.onFalse;

		if (LocationEntityBase<BackGroundFrame>.getInstance() != null)
		{
			// Only one delayed hide stays pending, because each call stops the previous coroutine
			// before starting a new one. Nothing is scheduled when no BackGroundFrame exists.
			if (setActiveFalse_Last != null)
			{
				LocationEntityBase<BackGroundFrame>.getInstance().StopCoroutine(setActiveFalse_Last);
			}
			setActiveFalse_Last = setActiveFalse();
			LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(setActiveFalse_Last);
		}
	}

	void information(LoadAssetBundles_Containts hundle)
	{
		if (lastInfoShowBool == LastInfoShowBool.onTrue) return;
		lastInfoShowBool = LastInfoShowBool.onTrue;
		// The state was just set to onTrue, so information_hidden does run: it sets the state to
		// onFalse and restarts the delayed hide. The dialog is then shown only while some reserve
		// entry is still false and no dialog is open.
		information_hidden();
		
		if (!isToActiveFalse())
			DialogLoadingController.setActive(true, hundle);
	}

	string getAttributeKey(ASSETBUNDLE_DL_ATTRIBUTES key)
	{
		// For a platform name P, CRC__ becomes "CRC_P"; names without the suffix, such as
		// "version", are used as they are.
		return key.ToString().EndsWith("__") ?
			key.ToString().Replace("__", "_") + LoaderSetting_Method.getPlatformName() : key.ToString();
	}

	string GetAttribute(XmlElement p, string keyword)
	{
		string result = p.GetAttribute(keyword);
		return result != null && result != string.Empty ? result : null;
	}

	private static GameObject _caching_root;
	public static GameObject caching_root
	{
		get
		{
			if (_caching_root == null)
			{
				_caching_root = new GameObject(":assetbundle_caching");
			}
			return _caching_root;
		}
	}

	/// <summary>
	/// Destroying the root also destroys every holder under it, and clearing the dictionary makes
	/// cache_holder build new ones.
	/// </summary>
	public static void caching_root_remove()
	{
		UnityEngine.GameObject.Destroy(_caching_root);
		cache_holder_collection.Clear();
		_caching_root = null;
	}

    public bool isLoginAtReady
    {
        get
        {
            return LoaderSetting.instance.ASSETBUNDLE_isLoginAtReady;
        }
    }
	private bool isDownloadAll
	{
		get
		{
			return DialogLoadingController.getInstance() != null && DialogLoadingController.getInstance().isAllDownload;
		}
	}

	/// <summary>
	/// The numeric codes only tell the branches apart; only whether the result is above zero is
	/// returned. The login-at-ready and download-all settings decide which of the update,
	/// new-or-update and downloadable checks apply.
	/// </summary>
	public bool isEntrieSafe()
	{
		int result = 0;
		if (isLoginAtReady) {
			if(checksetting_LoadType == IAssetBundleReloadSetting.loadType.UpdateAssetOnly){
				if (isUpdateCheck()) result = 1;
			}else if (isDownloadAll) {
				if (isNewOrUpdateAsset()) result = 2;
			} else {
				if (isUpdateCheck()) result = 11;
				else if (isDownloadable()) result = 12;
			}
		} else {
			if (isDownloadAll) {
				if (isNewOrUpdateAsset()) result = 21;
			} else if (isUpdateCheck()) {
				result = 31;
			}
			else if (isDownloadable()) {
				result = 32;
			}
		}
		return result > 0;
	}

	/// <summary>
	/// Before login, a bundle with no saved record counts as needing an update; with login-at-ready
	/// it needs an existing record that isToLoad flags.
	/// </summary>
	public bool isUpdateCheck()
	{
		ABSettingFormat save = getSavedata();
		int result = 0;
		if (isLoginAtReady)
		{
			if (isUpdateAsset()) result = 2;
		}
		else
		{
			if (isNewOrUpdateAsset()) result = 2;
		}
		return result > 0;
	}

	/// <summary>
	/// The preload bundle and factory access are always downloadable. AllReloadAsset also accepts
	/// new bundles, UpdateAssetOnly accepts only updated ones, and any other load type gives false.
	/// </summary>
	public bool isDownloadable()
	{
		ABSettingFormat save = getSavedata();
		int result = 0;

		if (isPreload())
		{
			result = 1;
		}
		else if (checksetting_AccessFrom == IAssetBundleReloadSetting.accessFrom.FactoryAsset)
		{
			result = 2;
		}
		else if (checksetting_LoadType == IAssetBundleReloadSetting.loadType.AllReloadAsset)
		{
			if (isNewOrUpdateAsset()) result = 3;
		}
		else if (checksetting_LoadType == IAssetBundleReloadSetting.loadType.UpdateAssetOnly)
		{
			if (isUpdateAsset()) result = 4;
		}

		return result > 0;
	}

	/// <summary>
	/// Differs from isNewOrUpdateAsset only when no record exists: this returns false there, and
	/// that one returns true.
	/// </summary>
	private bool isUpdateAsset()
	{
		ABSettingFormat save = getSavedata();
		if (save != null)//リモートの時点で必ずそうなる
		{
			if (isToLoad(save))
			{
				return true;
			}
		}
		return false;
	}

	private bool isNewOrUpdateAsset()
	{
		ABSettingFormat save = getSavedata();
		if (save == null)
		{
			return true;
		}
		if (save != null)//リモートの時点で必ずそうなる
		{
			if (isToLoad(save))
			{
				return true;
			}
		}
		return false;
	}

	private bool isPreload()
	{
		return name == LoaderSetting.instance.setting_AssetBundleFilename.preload_asset;
	}

	/// <summary>
	/// Returns the first history record with this bundle's name, or null when none matches.
	/// </summary>
	private ABSettingFormat getSavedata()
	{
		if (saveHundle.list.Where((c) => { return c.name == name; }).Count() > 0)
		{
			foreach (ABSettingFormat format in saveHundle.list.Where((c) => { return c.name == name; }))
			{
				return format;
			}
		}
		return null;
	}

	private SaveGameList<ABSettingFormat, ABSettingSaveJsonData> _saveHundle;
	/// <summary>
	/// The history list reference is fetched once and reused for the life of the handler.
	/// </summary>
	private SaveGameList<ABSettingFormat, ABSettingSaveJsonData> saveHundle
	{
		get
		{
			if (_saveHundle == null)
			{
				_saveHundle = AssetBundleDLFromXML.instance.SaveDataOfAssetBundleHistory;
			}
			return _saveHundle;
		}
	}
}
