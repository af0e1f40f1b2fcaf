/*
 * Background location that owns the screen mask objects and the pending state transitions, which
 * are exposed as static properties over the single BackGroundFrame instance. Other code sets
 * next_state, additive_state, additive_state_list or additive_state_single. Each checkState call
 * applies at most one kind of transition, in this priority: a full location change, then all
 * queued additive states, then the single additive state. Before loading, the frame runs platform
 * setup, clears the asset-bundle cache and locally reloads the preload bundles. Once loaded, it
 * waits for the first tap and then requests the boot frame state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;


public class BackGroundFrame : LocationDefault<BackGroundFrame>
{
    private ILocationLoaderOnState _next_state;
    private List<ILocationLoaderOnState> _additive_state_list = new List<ILocationLoaderOnState> ();
    private ILocationLoaderOnState _additive_state_single;
    public static bool view_notice = false;
    public Dictionary<string, GameObject> screenfiler = new Dictionary<string, GameObject> ();
    public UILabel progress_view_object;

    public static ILocationLoaderOnState next_state {
        get {
            return LocationEntityBase<BackGroundFrame>.getInstance ()._next_state;
        }
        set {
            LocationEntityBase<BackGroundFrame>.getInstance ()._next_state = value;
        }
    }

    /// <summary>
    /// The getter returns the shared list itself, and the setter appends the given items to it
    /// instead of replacing it.
    /// </summary>
    public static List<ILocationLoaderOnState> additive_state_list{
        get{ 
            return LocationEntityBase<BackGroundFrame>.getInstance ()._additive_state_list; 
        }
        set{
            foreach (ILocationLoaderOnState a in value) {
                LocationEntityBase<BackGroundFrame>.getInstance ()._additive_state_list.Add (a);
            }
        }
    }
    /// <summary>
    /// The getter peeks at the first queued additive state without removing it, and the setter
    /// appends to the same list that checkState drains.
    /// </summary>
    public static ILocationLoaderOnState additive_state {
        get {
            return LocationEntityBase<BackGroundFrame>.getInstance ()._additive_state_list.Count > 0 ?
                 LocationEntityBase<BackGroundFrame>.getInstance ()._additive_state_list.ElementAt(0) : null;
        }
        set {
            LocationEntityBase<BackGroundFrame>.getInstance ()._additive_state_list.Add (value);
        }
    }
    public static ILocationLoaderOnState additive_state_single {
        get {
            return LocationEntityBase<BackGroundFrame>.getInstance ()._additive_state_single;
        }
        set {
            LocationEntityBase<BackGroundFrame>.getInstance ()._additive_state_single = value;
        }
    }
    string asset_preload{
        get{
            return LoaderSetting.instance.setting_AssetBundleFilename.preload_asset;
        }
    }
    /// <summary>
    /// Static, so the tap wait happens only the first time tapAttention runs, even if the frame is
    /// created again.
    /// </summary>
    static bool firstWait = true;
    /// <summary>
    /// Starts one coroutine per task in LoaderSetting.mainframe_update_task, and this frame owns
    /// all of them.
    /// </summary>
    void Start(){
        foreach (var a in LoaderSetting.mainframe_update_task) {
            StartCoroutine (a.play ());
        }
    }


    public enum ScreenFilter
    {
        ScreenFilter,
        ScreenBlack,
        ScreenWhite,
    }

    /// <summary>
    /// Requires a ScreenBlack entry in screenfiler; with none, getScreenMaskObject returns null and
    /// GetComponentInChildren is called on null.
    /// </summary>
    public static void ScreenAlpha(float set)
    {
        getScreenMaskObject (ScreenFilter.ScreenBlack).GetComponentInChildren<TweenAlpha> ().value = set;
    }

    /// <summary>
    /// Looks up screenfiler by the enum's name, so ScreenFilter.ScreenWhite reads the key
    /// "ScreenWhite", and returns null when that key is absent.
    /// </summary>
    public static GameObject getScreenMaskObject ([Optional][DefaultParameterValue(BackGroundFrame.ScreenFilter.ScreenBlack)] ScreenFilter filter)
    {
        if (LocationEntityBase<BackGroundFrame>.getInstance ().screenfiler.ContainsKey (filter.ToString ())) {
            return LocationEntityBase<BackGroundFrame>.getInstance ().screenfiler [filter.ToString ()];
        } else { 
            return null;
        }
    }

    public static ACIFader getScreenFader ([Optional][DefaultParameterValue(BackGroundFrame.ScreenFilter.ScreenBlack)] ScreenFilter filter)
    {
        GameObject obj = getScreenMaskObject (filter);
        if (obj != null) {
            return obj.GetComponentInChildren<ACIFader> ();
        } else { 
            return null;
        }
    }

    /// <summary>
    /// Clears only next_state and the mask table; queued additive states and additive_state_single
    /// are kept.
    /// </summary>
    public static void Reset ()
    {
        next_state = null;
        LocationEntityBase<BackGroundFrame>.getInstance ().screenfiler.Clear ();
    }


    public override string AutoComponentName ()
    {
        return this.name;
    }

    /// <summary>
    /// The preload loader instance must exist, because isFinish alone is also true when no loader
    /// exists; the preload asset table must be present too.
    /// </summary>
    public override bool AutoComponentPreActionFinished ()
    {
        return LocationEntityBase<AssetBundlePreLoading>.getInstance () != null &&
        IAssetBundleDL<AssetBundlePreLoading>.isFinish &&
        AssetBundleDLFromXML.instance.table (asset_preload) != null;
    }

    /// <summary>
    /// Once the local preload reload succeeds, its callback starts the async load of the preload
    /// asset on this frame's coroutines.
    /// </summary>
    public override void AutoComponentPreAction ()
    {
        PluginInterface.Initialize ();
        PlayerSetting_Android setting = new PlayerSetting_Android ();
        setting.execute ();
        Debug.Log ("load PlayerSetting  ...{0}", setting);
        AssetBundleCacheIO.ClearNow ();
        IAssetBundleDL<AssetBundlePreLoading>.ReloadLocal (() => {
            StartCoroutine (new FactoryPrefabFromAssetBundle ().loadAsync (asset_preload, null));
            Debug.Log ("AssetBundlePreLoading. ReloadLocal. ok");
        }, null);
        base.AutoComponentPreAction ();
    }

    /// <summary>
    /// Adds an OnLoaded handler that starts tapAttention by name, so the tap wait begins only after
    /// the location has loaded.
    /// </summary>
    public override void AutoComponentPostAction ()
    {
        OnLoaded += () => {
            StartCoroutine ("tapAttention");
        };
        base.AutoComponentPostAction ();
    }

    /// <summary>
    /// On the first run only, polls the left mouse button every 0.01 s until it is pressed; later
    /// runs set next_state at once.
    /// </summary>
    IEnumerator tapAttention ()
    {
            if(firstWait){
	            while (!Input.GetMouseButtonDown (0))
	                yield return new WaitForSeconds (0.01f);
				firstWait = false;
	        }

        next_state = new LLState_BootFrame ();
        yield break;
    }

    /// <summary>
    /// Returns early when there is no frame instance. A pending LLState_BootFrame while a state is
    /// already set is logged as a logout, and any other next_state as a state change. next_state is
    /// cleared after ChangeLocation so it is applied only once.
    /// </summary>
    public static void checkState ()
    {
        if (LocationEntityBase<BackGroundFrame>.getInstance () == null) {
            return;
        }
        if (next_state != null) {
            if (next_state.GetType () == typeof(LLState_BootFrame) && LocationEntityBase<BackGroundFrame>.getInstance ().state != null) {
                Logger.Write (LoaderSetting.LoggerType.LOGOUT, next_state);
            } else {
                Logger.Write (LoaderSetting.LoggerType.CHANGESTATE, next_state);
            }
            LocationEntityBase<BackGroundFrame>.ChangeLocation (next_state);
            next_state = null;
        } else if (additive_state_list != null && additive_state_list.Count > 0) {
            foreach (ILocationLoaderOnState a in additive_state_list) {
                LocationEntityBase<BackGroundFrame>.AdditiveLocation (a);
            }
            additive_state_list.Clear ();
        } else if (additive_state_single != null) {
            LocationEntityBase<BackGroundFrame>.AdditiveLocationSingle (additive_state_single);
            additive_state_single = null;
        }
    }
    public static bool checkViewNotice(){
        return view_notice;
    }
    public static  void setViewNotice(bool param){
        view_notice = param;
    }
}
