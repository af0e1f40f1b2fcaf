/*
 * Turns a downloaded asset bundle into a usable one. ExecuteAction starts a coroutine that either
 * passes the bundle straight on (NoEncrypt) or decrypts the bundle's main text asset. The
 * decrypted bytes become a bundle in memory, or are written to a local cache file, and the bundle
 * is then loaded again from the local cache by file or WWW according to usingCreateFromType.
 * CreateRequestFromByte carries each step's state, and its isDone flag is polled frame by frame.
 * LoadFromLocalCache sets the user's isCacheLoaded when its callback runs.
 */
using System.IO;
using System;
using UnityEngine;
using Object   = UnityEngine.Object;
using TextAsset = UnityEngine.TextAsset;
using System.Collections;
using System.Linq;
using System.Collections.Generic;


public class LoadAssetBundle : ILoadStreamingAssets
{
    /// <summary>
    /// NoEncrypt and Memory build the bundle from memory; File and WWW go through the cache file
    /// written by AssetBundleCacheIO.
    /// </summary>
    public enum CreateFrom
	{
		NoEncrypt, File, Memory, WWW,
	}
	/// <summary>
	/// Shared between coroutine steps; getbyte is evaluated only when the bytes are needed, and
	/// isDone is set once a path has finished.
	/// </summary>
	public class CreateRequestFromByte
	{
		public Func<byte[]> getbyte { get; set; }
		public ILoadStreamUser from;
		public CreateFrom fromtype;
		public AssetBundle assetBundle;
		public bool isDone = false;
	}
	public enum progress
	{
		Decryption, Encryption, Loading, Caching
	}
	public static readonly Dictionary<progress,string> PROCESSING_MESSAGE = new Dictionary<progress, string>{
		{progress.Decryption, "now loading..."},
		{progress.Encryption, "now loading..."},
		{progress.Loading, "now loading..."},
		{progress.Caching, "now loading..."}
	};
	/// <summary>
	/// Read from LoaderSetting on every access, so a change to the setting applies to the next
	/// load.
	/// </summary>
	public static CreateFrom usingCreateFromType {
		get{ return LoaderSetting.instance.USING_ASSETBUNDLE_CREATEFROMTYPE; }
	}
	static UILabel progress_view_object {
		get{ return BackGroundFrame.getInstance().progress_view_object; }
	}
	public static void setProgress(progress type){
	}
	public static void clearProgress(){
	}
	/// <summary>
	/// Memory and NoEncrypt poll CreateFromMemory each frame until it is done; the other types
	/// store the bytes in the cache file and wait until that file exists.
	/// </summary>
	IEnumerator getAssetBundleFromByte(CreateRequestFromByte createrequest){
		Action callback = ()=>{};
		switch(createrequest.fromtype){
		case CreateFrom.NoEncrypt:
		case CreateFrom.Memory:
			var assetbundle_at_create		= AssetBundle.CreateFromMemory(createrequest.getbyte());
			var loop = new TryLoop(0).setMethod(()=>{return assetbundle_at_create.isDone == false;});
			while(loop.Next()){
				setProgress(progress.Decryption);
				yield return true;
			}
			createrequest.assetBundle		= assetbundle_at_create.assetBundle;
			callback						+= ()=>{};
			break;
		default:
			AssetBundleCacheIO.Store(wwwFactoryCache, createrequest.getbyte());
			// The cache file is cleared only when LoadFromLocalCache finally runs the callback.
			callback						+= ()=>{AssetBundleCacheIO.Clear(wwwFactoryCache);};
			callback						+= ()=>{};
			while (! System.IO.File.Exists(AssetBundleCacheIO.cacheFilePath(wwwFactoryCache))) {
				yield return true;
			}
			break;
		}
		
        if (develop) Debug.Log("* start at memory .LoadFromLocalCache");
        LoadFromLocalCache(createrequest, wwwFactoryCache, callback);
	}
	public static CreateRequestFromByte LoadFromLocalCache(WWWFactory wwwFactoryCache, System.Action callback=null)
	{
        if (develop)
            Debug.Log("* start at local .LoadFromLocalCache");

        (wwwFactoryCache.from as ILoadAssetBundleUser).isDecryption = false;
		// Setting isDecryption to false also clears isCacheLoaded until the callback sets it
		// again.
		return LoadFromLocalCache(new CreateRequestFromByte{ fromtype = usingCreateFromType, from=wwwFactoryCache.from }, wwwFactoryCache, callback);
	}
	public static CreateRequestFromByte LoadFromLocalCache(CreateRequestFromByte createrequest, WWWFactory wwwFactory, System.Action callback=null)
	{
		// Added last to the callback chain, so isCacheLoaded is set after any caller actions; a
		// user of another type gets an error instead.
		var set_iscachedloaded = new Action(()=>{
			var user	= createrequest.from as ILoadAssetBundleUser;
			if(user != null)
				user.isCacheLoaded = true;
			else
				createrequest.from.OnError("don't cast for ILoadAssetBundleUser....");
		});
		callback	= callback ?? new Action(()=>{});
		callback	+= set_iscachedloaded;
		switch(createrequest.fromtype)
		{
		// Covers NoEncrypt and Memory, where the bundle is already in the request, so only the
		// callback and isDone remain.
		default:
			callback();
			createrequest.isDone = true;
			break;
		case CreateFrom.File:
			createrequest.assetBundle = AssetBundle.CreateFromFile(AssetBundleCacheIO.getPath(wwwFactory));
			// The callback runs through a zero-second Timer instead of immediately.
			createrequest.from.gameObject.AddComponent<Timer>().WaitForCallback(0,()=>{
				callback();
				createrequest.isDone = true;
			});
			break;
		case CreateFrom.WWW:
			Func<WWW> makeWWW = ()=>{
				// USING_ASSETBUNDLE_DLFROM_WWW picks a plain WWW request over the version- and
				// CRC-checked cache-or-download.
				return 
					LoaderSetting.instance.USING_ASSETBUNDLE_DLFROM_WWW? 
					new WWW(AssetBundleCacheIO.getWWWPath(wwwFactory)):
					WWW.LoadFromCacheOrDownload(AssetBundleCacheIO.getWWWPath(wwwFactory),wwwFactory.Version, wwwFactory.ContainsCRC);
			};
			AssetBundleDLFromXML.instance.StartCoroutine(
				ILoadStreamingAssets.Get(makeWWW(),w=>{
					createrequest.assetBundle = w.assetBundle;
					if (develop) Debug.Log("onLoad at LoadFromLocalCache: {0} / {1}/ {2}",createrequest.from, w.assetBundle, createrequest.assetBundle);
					callback();
					createrequest.isDone = true;
					Caching.MarkAsUsed (w.url, wwwFactory.Version);
				},w=>{
					callback();
					createrequest.isDone = true;
				}));
			break;
		}
		return createrequest;
	}

	public void ExtensionCoroutineAction<T>(T asset, System.Action<T> callback) where T : class{
        callback(asset as T);
	}
    IEnumerator ExtensionCoroutineAction<T>(WWW www, System.Action<T> callback) where T : class
    {
        // If the download has no bundle, the coroutine ends without calling the callback.
        if (www.assetBundle != null){
            if (develop) Debug.Log("* call assetbundle. ExtensionCoroutineAction *\n  ...{0}, {1}", wwwFactoryCache.streamtype, wwwFactoryCache.filename);
            if(usingCreateFromType == CreateFrom.NoEncrypt){
                // Nothing to decrypt or cache: the downloaded bundle is the one in use.
                ((ILoadAssetBundleUser)info.From).isCacheLoaded = true;
                callback(www.assetBundle as T);
            }else{
				// The main asset's bytes and name are passed to ECC_Encryption.Decryption;
				// Unload(false) frees the bundle but keeps this loaded text asset.
				TextAsset assetbundle_keytext = www.assetBundle.mainAsset as TextAsset;
				www.assetBundle.Unload(false);
				((ILoadAssetBundleUser)info.From).isDecryption = true;
				var dummyrequest	= new CreateRequestFromByte {
					from = info.From, getbyte = () => {return ECC_Encryption.Decryption(assetbundle_keytext.bytes, assetbundle_keytext.name);}, fromtype= usingCreateFromType
				};
				Debug.Log("[AssetBundle] ExtensionCoroutineAction.Decryption key={0}", assetbundle_keytext.name);
				AssetBundleDLFromXML.instance.StartCoroutine(getAssetBundleFromByte(dummyrequest));
				
				var loop	= new TryLoop(0).setMethod(()=>{return dummyrequest.isDone == false;});
				while(loop.Next()){
					yield return true;
				}
				// Drops the key text reference before the collection pass, whose steps are spread
				// over frames.
				assetbundle_keytext = null;
				foreach(var iuknown in AssetBundleDLFromXML.GCCollect()){
					yield return true;
				}
				
				if(dummyrequest.assetBundle != null){
					CreateRequestFromByte loadtotempcheck = null;
					// Runs once the cached reload finishes: stores the reloaded bundle on the
					// handler, marks decryption finished and passes that bundle to the callback.
					var _seting = new Action(()=>{
						info.From.assetbundle.setToLoad();
						(info.From as ILoadAssetBundleUser).isDecryptionFinish = true;
						(info.From as ILoadAssetBundleUser).assetbundle.assetbundle = loadtotempcheck.assetBundle;
						Debug.Log("************** set store caching ************ \n{0}\n {1}/ {2}", info.From.path, info.From.assetbundle.assetbundle, loadtotempcheck.assetBundle);
						callback(info.From.assetbundle.assetbundle as T);
					});
					
					// The in-memory bundle and its objects are released, then the same data is
					// loaded again from the local cache through a fresh WWWFactory.
					dummyrequest.assetBundle.Unload(true);
					var wwwFactoryTemp	= new WWWFactory(info.From);
					(wwwFactoryTemp.from as ILoadAssetBundleUser).isDecryption = false;
					// Assigned before LoadFromLocalCache runs, so the _seting closure reads this
					// request.
					loadtotempcheck	= new CreateRequestFromByte{ fromtype = usingCreateFromType, from = wwwFactoryTemp.from };
					LoadFromLocalCache(loadtotempcheck, wwwFactoryTemp, _seting);
					var loopcache	= new TryLoop(0).setMethod(()=>{return loadtotempcheck.isDone == false;});
					while(loopcache.Next()){
						yield return true;
					}
				}else{
					// With no decrypted bundle, the path is fetched from cache or download with
					// CRC 0, and the callback is not called on this path.
					var cachetemp = WWW.LoadFromCacheOrDownload(info.From.path, info.From.assetbundle.version, 0);
					yield return cachetemp;
				}
				foreach(var iuknown in AssetBundleDLFromXML.GCCollect()){
					yield return true;
				}
			}
        }
    }
	protected override void ExecuteAction<T>(Action<T> callback, WWW www)
	{
		BackGroundFrame.getInstance().StartCoroutine(ExtensionCoroutineAction<T>(www, callback));
	}
}
