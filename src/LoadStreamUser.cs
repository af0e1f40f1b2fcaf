/*
 * Queues and runs data loads one at a time, each performed by an ILoadStreamUser component that
 * builds its request through WWWFactory. A user is added with LoadStreamAccessManager.AddInstance,
 * and the first addition to an empty queue starts ApiSingleAccessCoroutine. Each tick, that
 * coroutine looks at the queue's head: it calls Load on it if it has not started, or removes it
 * once isLoaded reports true. The queue list lives on a LoadStreamHundles component attached to
 * the BackGroundFrame instance's GameObject and is shared by every static member of the manager.
 * WWWFactory chooses between a local asset bundle cache, a signed URL and a plain URL by stream
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using WebSocketSharp;
using LoadRecoverActions2;

/// <summary>
/// Base component for one load; subclasses provide the stream type and may override the post body,
/// the callbacks and fast-load priority.
/// </summary>
public abstract class ILoadStreamUser : MonoBehaviour
{
	/// <summary>
	/// Filled by the load pipeline and read by isUnRecovering; resetLoad empties it before each
	/// attempt.
	/// </summary>
	public List<LoadRecoverActions.ActionType> RecoverActions = new List<LoadRecoverActions.ActionType>();
	
	public bool		_isStarted;
	public bool		_isLoaded;
	public float	progress;
	public float	loadtime;
	public float	parsetime;
	/// <summary>
	/// A non-null value also counts as finished in isLoaded, so a failed load still leaves the
	/// queue.
	/// </summary>
	public object 	error;
	public string	path;
	public ABundleHundler		assetbundle;
	
	/// <summary>
	/// Counts Reload calls and is never reset here, so isAccessCache turns false after
	/// ACCESS_CACHE_USE_MAX reloads.
	/// </summary>
	private int			AccessCacheUseCount;
	private System.Action accessCache;
	
	public abstract LoaderSetting.pathType getStreamType();
	
	// Response of the data acquisition
	public LoginCheckparams response_container = new LoginCheckparams();
	
	// Starts the data acquisition
	public virtual void	Load(){}
	
	// Fast loads are queued ahead of the others
	public virtual bool isFastLoad(){ return false;	}

	public virtual void setParams<T>(T val){}

	// Marks the load as started
	public void	setStarted(){ _isStarted = true;}

	// Marks the load as finished
	public virtual void setLoaded (bool bl) { _isLoaded = bl;}
	
	// error
	public bool isUnRecovering(){
		// Returns false only when result_code is positive and a login or retry action was
		// recorded; a zero or negative code, or a positive one with neither action, returns true.
		if(response_container.result_code > 0) if(
			RecoverActions.Contains(LoadRecoverActions.ActionType.toLogin) ||
			RecoverActions.Contains(LoadRecoverActions.ActionType.toRetry)
			) return false;
		return true;
	}
	
	// Is used to send a POST message
	public virtual Dictionary<string, object> getPostMessage(){ Dictionary<string, object> retval = new Dictionary<string, object>(); retval.Add("dummy", 0); return retval;}
	
	// error
	public virtual void OnError(object message){ 
		Debug.LogWarning("www.error : {0}",message); 
		error = message;
	}
	// Marks the load as succeeded
	public virtual void OnLoad(){ setLoaded(true);}
	
	public virtual void OnDataStatus(int status){}
	protected virtual bool isLoadingDialogView(){ return true;}

	/************
	 * Public method.
	 ***********/

	// Whether the data fetch has started
	public bool isStarted(){ return _isStarted;}
	
	// Reset the load state
	private void resetLoad(){ StopAllCoroutines(); _isLoaded = false; this.error = null; RecoverActions.Clear();}
	/// <summary>
	/// Reports true on success or on any error, which is the condition the access coroutine uses to
	/// drop this user from the queue.
	/// </summary>
	public virtual bool isLoaded(){ return this._isLoaded || this.error != null;}

	/// <summary>
	/// Stores the whole request as a closure capturing path and the type arguments, so Reload can
	/// repeat the identical request without them.
	/// </summary>
	protected void Load<Tdata, TStrmAs>(string path) where Tdata : class  where TStrmAs : ILoadStreamingAssets, new()
	{
		// Stops any coroutine still running from a previous attempt and clears its result before
		// the new one starts.
		resetLoad();
		accessCache = ()=>{
		setLoadingDialog();	// Must! be called in two places!
			startAccess<Tdata, TStrmAs>(path);
		};
		accessCache.Invoke();
	}
	public bool isAccessCache { get { return AccessCacheUseCount < LoaderSetting.ACCESS_CACHE_USE_MAX;}}
	/// <summary>
	/// Requires an earlier call to Load&lt;Tdata, TStrmAs&gt;, since it replays the closure that
	/// call stored in accessCache.
	/// </summary>
	public void Reload()
	{
		AccessCacheUseCount++;
		resetLoad();
		accessCache.Invoke();
	}
	/// <summary>
	/// Runs the TStrmAs handler's Get coroutine on this component, passing a WWWFactory bound to
	/// this user and the target data type.
	/// </summary>
	private void startAccess<Tdata, TStrmAs>(string path_) where Tdata : class  where TStrmAs : ILoadStreamingAssets, new()
	{
		try
		{
			path = path_;
			setStarted();
			ILoadStreamingAssets h = new TStrmAs();
			// Request Access
			StartCoroutine(
				h.setDelegete(typeof(Tdata)).setFromInfo(new ILoadStreamInfo() { 
					From = this,
					Dataformat = typeof(Tdata)
				})	//       ... set delegate and info.
				.Get<Tdata>(new WWWFactory(this))
				);
		}
		catch(Exception e)
		{
			Debug.Log ("Exception! **************************\n{0}", e);
			// Storing the exception makes isLoaded true, so the queue does not wait forever on a
			// request that never began.
			error = e;
		}
	}
	public virtual void setLoadingDialog(){}
}
public abstract class ILoadJsonUser    : ILoadStreamUser{}
/// <summary>
/// Checks whether a set of loader components on one GameObject have all finished; List supplies
/// their types.
/// </summary>
public abstract class ILoadStreamUserCollection<T> {
	public GameObject gameObject = null;
	public abstract Type[] List();
	public bool isFinished()
	{
		foreach(Type t in List())
		{
			// With no GameObject assigned, no type is checked and isFinished returns true.
			if(gameObject != null)
				if((gameObject.GetComponent(t) as ILoadStreamUser).isLoaded() == false)
					return false;
		}
		return true;
	}
}
// information used in the callback
public class ILoadStreamInfo { 
	public ILoadStreamUser From;
	public Type Dataformat;
	public NlibErrorInfo errorInfo;
	
}
public class LoadStreamAccessManager : MonoBehaviour{
	public static bool develop;
	
	/// <summary>
	/// AccessMonitor, AccessLog and error are written only when develop is set.
	/// </summary>
	public string AccessMonitor;
	public string AccessLog;
	public string error;
	private static LoadStreamHundles managerStatic = null;
	private static GameObject managerPlace { get { return LocationEntityBase<BackGroundFrame>.getInstance().gameObject;}}									// Hundles place
	private static List<ILoadStreamUser> hundle {
		// The first access attaches a LoadStreamHundles component and caches it in managerStatic;
		// after Clear, the next access creates a fresh, empty list.
		get { return managerStatic == null? (managerStatic = managerPlace.AddComponent<LoadStreamHundles>()).hundle : managerStatic.hundle;} }	// Representative of all hundles

	// *********************************************
	public static bool isLoading(){ return hundle.Count > 0;}
	public static void Clear()
	{
		// Removes both the running manager component and the queue component, so queued users are
		// dropped and polling stops.
		if(managerPlace != null)
		{
			Debug.LogWarning("call ..LoadStreamAccessManager.hundle.Clear");
			LoadStreamAccessManager manager = managerPlace.GetComponent<LoadStreamAccessManager>();
			if(manager != null) Destroy(manager);
			Destroy(managerStatic);
			managerStatic = null;
		}
	}
	public static void AddInstance(ILoadStreamUser h)
	{
		lock (hundle) {
			// Fast loads go to the front of the hundle
			if(h.isFastLoad())
			{
				// Reversing, appending and reversing again puts h at the front and keeps the
				// others in order: [A,B] becomes [B,A], then [B,A,F], then [F,A,B].
				hundle.Reverse();
				hundle.Add (h);
				hundle.Reverse();
			}
			else hundle.Add (h);
			// Start the access coroutine for the first hundle
			if(hundle.Count == 1)
			{
				// A count of 1 means the queue was empty before this call, so a new manager
				// component is created to run the coroutine, replacing any old one.
				var manager = managerPlace.GetComponent<LoadStreamAccessManager>();
				if(manager != null) Destroy(manager);
				manager = managerPlace.AddComponent<LoadStreamAccessManager>();
				manager.StartCoroutine(manager.ApiSingleAccessCoroutine());
			}
		}
	}
	// hundling
	private IEnumerator ApiSingleAccessCoroutine()
	{
		// The loop's condition is a non-empty queue; when the queue empties the coroutine ends and
		// the component destroys itself.
		TryLoop	loop = new TryLoop().setMethod(()=>{ return hundle.Count > 0;});
		float interval = 0.01f;
		while(loop.Next()){
			if(develop) AccessMonitor = string.Format("access ...loop: {0}, hundle.count: {1}", loop.count, hundle.Count);
			try
			{
				// Confirm the existence of broken references
				for(int i = 0; i < hundle.Count; i++)if(hundle.ElementAt(i) == null) hundle.RemoveAt(i);
				// Complete check
				if(hundle == null || hundle.Count == 0) break;
				// Take the first hundle
				ILoadStreamUser h = hundle.First();
				// Only the queue's head is handled, so one request runs at a time; the next starts
				// on the tick after the head is removed.
				if(h != null)
				{
					if(develop) AccessLog = string.Format("...check at {0}, h.isStarted()?{1}, h.isLoaded()?{2}", h.GetType(), h.isStarted(), h.isLoaded());
					if(develop) { error = (string)h.error;}
					// Start the access
					if(!h.isStarted())
					{
						if(develop) AccessLog = string.Format("Load at {0}", h.GetType());
						h.Load ();
					}
					// And ends successfully to remove from the hundle
					else if(h.isLoaded())
					{
						if(develop) AccessLog = string.Format("Remove at {0}", h.GetType());
						hundle.Remove(h);
					}
				}
			}
			catch(Exception e)
			{
				Debug.LogError ("Exception! @ {0}\n hundle.count? {1}", null, e);
			}
			// Polls every 0.01 seconds instead of every frame.
			yield return new WaitForSeconds(interval);
		}
		if(develop) AccessLog = string.Format("finish");
		// AddInstance makes a new manager when the queue next goes from empty to one entry.
		Destroy(this);
		yield break;
	}
}
[Serializable]
public class LoadStreamHundles : MonoBehaviour{
	[SerializeField]
	public List<ILoadStreamUser> hundle = new List<ILoadStreamUser>();
}
public class LoadStreamPolling
{
	/// <summary>
	/// Builds a deferred action that restarts a load: it destroys the old component and adds a new
	/// T to the same GameObject, so the new instance begins with default state. Unity defers
	/// Destroy until the end of the frame, so user.gameObject can still be read afterwards.
	/// </summary>
	private static System.Action getAction<T>(T user) where T : ILoadStreamUser {
		return ()=>{
			if(user != null){
				UnityEngine.Object.Destroy (user);
				if(user.gameObject != null){
					user.gameObject.AddComponent(typeof(T));
					Debug.LogWarning ("success  Polling.gameObject \n... at {0}", user);
				}else {
					Debug.LogWarning ("Missing Polling.gameObject \n... at {0}", user);
				}
			} else {
				Debug.LogWarning ("Missing Polling.user \n... at {0}", typeof(T));
			}
		}; }

	public static void Create<T>(T user, float interval = 0) where T : ILoadStreamUser{
		Debug.Log ("polling next access... {0}, {1} seconds\nuri :: {2}", typeof(T), interval, LoadUri.getUriName(user.transform));
		// The restart runs from the shared queue once interval seconds have passed.
		QueboxCollection.Que.Add(new QueEntity_Default(getAction(user)), interval, true);
	}
}
/// <summary>
/// Adapts one ILoadStreamUser to a WWW request; every property reads the user live rather than
/// copying it.
/// </summary>
public class WWWFactory {
	public WWW wwwResponse;
	public ILoadStreamUser from;

	public WWWFactory(ILoadStreamUser _from)
	{
		from = _from;
	}
	public string filename { get { return from.path;}}
	
	public LoaderSetting.pathType streamtype { get { return from.getStreamType();}}
	// assetbundle name
	public string Name { get { return from.assetbundle != null ? from.assetbundle.name : null;}}
	// containsCRC
	public uint ContainsCRC { get { return from.assetbundle != null ? from.assetbundle.contents_crc : 0;}}
	// crc
	public uint CRC { get { return from.assetbundle != null ? from.assetbundle.crc : 0;}}
	// version
	public int Version { get { return from.assetbundle != null ? from.assetbundle.version : 0;}}
	// Post message
	public Dictionary<string, object> form_collection { get { return from.getPostMessage();}}
	
	// Loading bundle name
	public string assetbundlename {
		// Takes the file name without directories or extension, e.g. "data/foo.bytes" gives "foo",
		// then uses its text-asset bundle mapping or, if it has none, the default bundle for the
		// stream type.
		get {
			var tmpArray = filename.Split('/');
			var tmpName = tmpArray[tmpArray.Length - 1];
			var name = tmpName.Split('.')[0];
			return LoaderSetting.textasset_bundlename.ContainsKey(name) ? LoaderSetting.textasset_bundlename[name] : LoaderSetting.bundlename[streamtype];
		}
	}
	public class SignedUrlResult{
		public LoadJsons_GetResourceDownloadSignedUrl hundler;
		public string baseUrl;
		public string signedUrl;
	}
	private SignedUrlResult signedUrlResultObject;

	public IEnumerator CoroutineGetSignedUrl(string base_url)
	{
		signedUrlResultObject = new SignedUrlResult();
		// The signed URL is fetched by a temporary loader component added to the user's
		// GameObject, which is destroyed once it finishes whether or not it succeeds.
		signedUrlResultObject.hundler = this.from.gameObject.AddComponent<LoadJsons_GetResourceDownloadSignedUrl>();
		signedUrlResultObject.hundler.base_url = base_url;
		
		TryLoop loop_grds = new TryLoop().setMethod(()=>{ return signedUrlResultObject.hundler.isLoaded() == false;});
		while(loop_grds.Next())
		{
			yield return true;
		}

		if(string.IsNullOrEmpty(signedUrlResultObject.hundler.signedUrl))
		{
			// The check result of the data acquisition
			Debug.LogWarning("Missing AssetBundle URL...\n{0},{1},{2},{3}", 
			                 signedUrlResultObject.hundler.base_url,
			                 signedUrlResultObject.hundler.response_container.result_code,
			                 signedUrlResultObject.hundler.response_container.data_status,
			                 signedUrlResultObject.hundler.response_container.data
			                 );
			
			// On failure signedUrlResultObject.signedUrl stays null, and Connect treats the
			// resulting empty URL as a missing download URL.
			wwwResponse = null;
			UnityEngine.Object.Destroy(signedUrlResultObject.hundler);
			yield break;
		}
		
		signedUrlResultObject.baseUrl = signedUrlResultObject.hundler.base_url;
		signedUrlResultObject.signedUrl = signedUrlResultObject.hundler.signedUrl;
		UnityEngine.Object.Destroy(signedUrlResultObject.hundler);
		
		yield break;
	}
	public IEnumerator Connect()
	{
		// Does nothing once a response or a cached bundle exists, so after either is set a caller
		// can inspect the result without the request being rebuilt.
		if(wwwResponse == null && assetBundleCacheRequest == null)
		{
			switch(streamtype)
			{
			case LoaderSetting.pathType.AssetBundleFromLocal:
			case LoaderSetting.pathType.AssetBundleFromWWW:
				var downloadurl = "";
				Debug.Log("AssetBundle.Connect() : {0},  {1}\nABundleHundler.IsCachingUsed(from.path, false)? {2}", this.filename, from.assetbundle.name, ABundleHundler.IsCachingUsed(from.assetbundle.name, false));
				// On a cache hit the bundle is read from local storage first; only if that yields
				// no bundle does the code fall through to a download.
				if(ABundleHundler.IsCachingUsedFromWWWFactory(from.assetbundle.name, true))
				{
					if(UtilityAssetBundleLoading.develop)Debug.LogWarning("************** check assetBundleCacheRequest \n{0}, {1}, \n{2}", streamtype, filename, from.path);
					var tmp = LoadAssetBundle.LoadFromLocalCache(this, null);
					TryLoop loop = new TryLoop().setMethod(()=>{return !tmp.isDone;});
					while(loop.Next()){ yield return true;}
					
					if(tmp.assetBundle != null)
					{
						if(UtilityAssetBundleLoading.develop)Debug.LogWarning("************** use assetBundleCacheRequest \n{0}, {1}, {2}", streamtype, filename, tmp.assetBundle);
						wwwResponse = null;
						// A cache hit leaves wwwResponse null and sets assetBundleCacheRequest
						// instead, so callers must check which of the two is set.
						assetBundleCacheRequest = tmp;
						yield break;
					} else {
						if(UtilityAssetBundleLoading.develop)Debug.LogWarning("************** Noting! assetBundleCacheRequest \n{0}, {1}, {2}", streamtype, filename, tmp.assetBundle);
					}
				}
				else if(UtilityAssetBundleLoading.develop)Debug.Log("************** start to load from WWW ! ********\n{0}, {1}, {2}", streamtype, filename, assetBundleCacheRequest);
				
				
				// Get a signed URL when required
				if(LoaderSetting_Method.IS_RELEASE_BUNDLE && LoaderSetting_Method.IS_DOWNLOADURL_SIGNED && LoaderSetting_Method.isDLFromServerAssetBundle(from.assetbundle.name))
				{
					var g = CoroutineGetSignedUrl(getUrl(streamtype, filename));
					// Advances the signed-URL coroutine by hand with MoveNext, yielding between
					// steps so this coroutine waits for it to finish.
					TryLoop loopsigned = new TryLoop().setMethod(()=>{ return g.MoveNext();});
					while(loopsigned.Next()){ yield return true;}
					
					downloadurl = signedUrlResultObject.signedUrl;
				}
				else
				{
					downloadurl = getUrl(streamtype, filename);
				}
				
				if(string.IsNullOrEmpty(downloadurl))
				{
					Debug.LogWarning ("Missing downloadurl...\n{0}\n{1}",streamtype,filename);
					wwwResponse = null;
					yield break;
				}
				// Version and CRC come from the user's asset bundle; Unity reuses a cached copy
				// when the version matches, and a CRC of 0 skips the integrity check.
				wwwResponse = WWW.LoadFromCacheOrDownload(downloadurl, this.Version, this.CRC);
				break;
			case LoaderSetting.pathType.AssetBundleList_Of_Local:
				var xmllocalpath = getUrl(streamtype, filename);
				wwwResponse = new WWW(xmllocalpath);
				break;
			case LoaderSetting.pathType.AssetBundleList_Of_WWW:
				var xmlurl = "";
				if(LoaderSetting_Method.IS_RELEASE_BUNDLE && LoaderSetting_Method.IS_DOWNLOADURL_SIGNED)
				{
					// Get the signed URL
					var g = CoroutineGetSignedUrl(getUrl(streamtype, filename));
					TryLoop loopsigned = new TryLoop().setMethod(()=>{ return g.MoveNext();});
					while(loopsigned.Next()){ yield return true;}
					
					xmlurl = signedUrlResultObject.signedUrl;
				}
				else
				{
					xmlurl = getUrl(streamtype, filename);
				}

				// As in the asset bundle case, an empty signed URL is checked here before the
				// request is made.
				if(string.IsNullOrEmpty(xmlurl))
				{
					Debug.LogWarning ("Missing xmlurl...\n{0}\n{1}",streamtype,filename);
					wwwResponse = null;
					yield break;
				}
				wwwResponse = new WWW(xmlurl);
				break;
			case LoaderSetting.pathType.www:
				// API requests are sent as POST with the fields from getPostMessage; the default
				// body holds a single field.
				wwwResponse = new WWW(getUrl(streamtype, filename), getForm());
				break;
			default:
				// Any other stream type is a plain GET on the file URL.
				wwwResponse = new WWW(getUrl(streamtype, filename));
				break;
			} 
		}
		yield break;
	}
	public enum StreamType { AssetBundle, file, Api}
	// Building of the specified post
	public WWWForm getForm()
	{
		var form                     = new WWWForm();
		// Entries with null values are skipped; the others are sent as their ToString text.
		if(form_collection != null)foreach(KeyValuePair<string, object> kv in form_collection) 
		{ if(kv.Value != null) form.AddField(kv.Key,kv.Value.ToString());  }
		return form;
	}
	// Resolves the URL for the stream type
	private string getUrl(LoaderSetting.pathType t, string name)
	{
		string retval;
		switch(t){
		case LoaderSetting.pathType.AssetBundleList_Of_WWW:
			// Both remote types pick a URL in three steps: a signed base URL when release bundles
			// and signed downloads are both on, the release URL when only release is on, and the
			// local URL otherwise.
			if(LoaderSetting_Method.IS_RELEASE_BUNDLE && LoaderSetting_Method.IS_DOWNLOADURL_SIGNED)
				retval = LoaderSetting_Method.getUrl_OfWWWAndSignedBaseUrl(name);
			else if(LoaderSetting_Method.IS_RELEASE_BUNDLE)
				retval = LoaderSetting_Method.getUrl_OfBundleList(name);
			else
				retval = LoaderSetting_Method.getUrl_OfBundleList_OfLocal(name);
			break;
		case LoaderSetting.pathType.AssetBundleList_Of_Local:
			retval = LoaderSetting_Method.getUrl_OfBundleList_OfLocal(name);
			break;
		case LoaderSetting.pathType.AssetBundleFromWWW:
			if(LoaderSetting_Method.IS_RELEASE_BUNDLE && LoaderSetting_Method.IS_DOWNLOADURL_SIGNED)
				retval = LoaderSetting_Method.getUrl_OfWWWAndSignedBaseUrl(name);
			else if(LoaderSetting_Method.IS_RELEASE_BUNDLE)
				retval = LoaderSetting_Method.getUrl_OfAssetBundleFromWWW(name);
			else
				retval = LoaderSetting_Method.getUrl_OfAssetBundle(name);
			break;
		case LoaderSetting.pathType.AssetBundleFromLocal:
			retval = LoaderSetting_Method.getUrl_OfAssetBundle(name);
			break;
		case LoaderSetting.pathType.www:
			retval = LoaderSetting_Method.getUrl_OfApi(name);
			break;
		default:
			retval = LoaderSetting_Method.getUrl_OfFile(name);
			break;
		}
		return retval;
	}
	/// <summary>
	/// Set only by Connect on a local cache hit, and then wwwResponse is null.
	/// </summary>
	public LoadAssetBundle.CreateRequestFromByte assetBundleCacheRequest;
}
