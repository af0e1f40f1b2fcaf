/*
 * Tracks which callers are loading or waiting, using static dictionaries keyed by the caller
 * object, and reports the combined state to a loader symbol and an optional change callback.
 * Visible loads drive isLoading and masking. Hidden loads appear only in getLoadingStatus, and
 * waits appear only in isWaiting. Each LoadingStatus labels its caller by matching MyRefretion
 * class names against the StatusType names. As a MonoBehaviour, the base runs LoaderAwake in
 * Awake, then LoaderStart and the ImplementLoad coroutine in Start, so subclasses supply their
 * loading by overriding those three hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class LoadBase : MonoBehaviour
{

  [Serializable]
  public class LoadingStatus
  {
    public enum StatusType{
    LocationEntityBase,
    ILoadStreamingAssets,
    AssetBundleDLFromXML,
    FactoryAssetFromAssetBundle,
    Other,
    }
    public string name;
    public StatusType type;
    public object call;
    public bool isLoaded;
    public LoadingStatus(object c)
    {
      call = c;
      // Branches are tried in order, and the first StatusType name that prefixes the checked class
      // name wins; the streaming-assets branch checks depth 4 while the others check depth 2, and
      // anything unmatched is labelled Other with depth-2 names.
      if (MyRefretion.className(2).StartsWith(StatusType.AssetBundleDLFromXML.ToString()))
      {
        name = MyRefretion.className(2) + "." + MyRefretion.methodName(2);
        type = StatusType.AssetBundleDLFromXML;
      }
      else if (MyRefretion.className(4).StartsWith(StatusType.ILoadStreamingAssets.ToString()))
      {
        name = MyRefretion.className(4) + "." + MyRefretion.methodName(4);
        type = StatusType.ILoadStreamingAssets;
      }
      else if (MyRefretion.className(2).StartsWith(StatusType.LocationEntityBase.ToString()))
      {
        // For this branch and the factory branch, the label uses depth-4 names and appends
        // call.ToString(), so the caller object itself shows up in the status name.
        name = MyRefretion.className(4) + "." + MyRefretion.methodName(4) + ": " + c.ToString();
        type = StatusType.LocationEntityBase;
      }
      else if (MyRefretion.className(2).StartsWith(StatusType.FactoryAssetFromAssetBundle.ToString()))
      {
        name = MyRefretion.className(4) + "." + MyRefretion.methodName(4) + ": " + c.ToString();
        type = StatusType.FactoryAssetFromAssetBundle;
      }else{
        name = MyRefretion.className(2) + "." + MyRefretion.methodName(2);
        type = StatusType.Other;
      }
    }
  }
  private static GameObject _LoaderTimerObject;
  public UriElements elements
  {
    get;
    set;
  }
  public static Dictionary<object, LoadingStatus> _isLoading = new Dictionary<object, LoadingStatus>();
  public static Dictionary<object, LoadingStatus> _isLoading_hidden = new Dictionary<object, LoadingStatus>();
  private static Dictionary<object, bool> _isWaiting = new Dictionary<object, bool>();
  public static bool maskEnable = true;
  private static Action _change_delegete{get;set;}
  private static GameObject LoaderTimerObject
  {
    get
    {
      // Compared through Unity's null check, so a destroyed holder is recreated lazily under the
      // BackGroundFrame instance.
      if (_LoaderTimerObject == null)
      {
        _LoaderTimerObject = new GameObject(":LoaderTimerObject"){
          transform ={
            parent =LocationEntityBase<BackGroundFrame>.getInstance().transform
          }
        };
      }
      return _LoaderTimerObject;
    }
  }
  public static bool isLoading()
  {
    return _isLoading.Count > 0;
  }
  public static LoadingStatus[] getLoadingStatus()
  {
    // Visible entries come first, then hidden ones; a key present in both dictionaries yields two
    // statuses.
    return _isLoading.Concat<KeyValuePair<object,LoadingStatus>>(_isLoading_hidden).Select(c=>c.Value).ToArray();
  }
  public float intervaltime{get;set;}
  private static float latetime
  {
    get
    {
      return LoaderSetting.loader_remove_latetime;
    }
  }

  public static void isLoading(bool bl, object call)
  {
    // The entry seen now is captured before any delay, so the later removal only drops the status
    // if no newer isLoading(true, call) replaced it in between.
    LoadingStatus pending;
    _isLoading.TryGetValue(call, out pending);
    var act = (Action)(()=>{
      if (bl)
      {
        _isLoading[call] = new LoadingStatus(call);
      }
      else
      {
        LoadingStatus current;
        if (_isLoading.TryGetValue(call, out current) && current == pending)
        {
          _isLoading.Remove(call);
        }
      }
      if (_change_delegete != null){
        _change_delegete();
      }
      LoaderSymbolController.View(isLoading());
    });
    // Only the end of a load is deferred, and only when loader_remove_latetime is positive; starts
    // apply at once so the symbol appears without lag.
    if (!bl && latetime > 0)
    {
      LoaderTimerObject.AddComponent<Timer>().setTaskName(call.ToString()).WaitForCallback(latetime, act);
    }else{
      act();
    }
  }
  public static void isLoadingHidden(bool bl, object call){
    if (bl)
    {
      _isLoading_hidden[call] = new LoadingStatus(call);
    }
    else
    {
      // Hidden entries never trigger the change callback or the loader symbol.
      _isLoading_hidden.Remove(call);
    }
  }
  public static void setChangeStatusAction(Action a){
    _change_delegete = a;
  }
  public static bool isWaiting()
  {
    return isLoading() || _isWaiting.Count > 0;
  }
  public static void isWaiting(bool bl, object call)
  {
    if (bl)
    {
      _isWaiting[call] = bl;
    }
    else
    {
      _isWaiting.Remove(call);
    }
    if (_change_delegete != null)
    {
      _change_delegete();
    }
  }

  public static bool isMasking()
  {
    // Hidden loads and waits do not count toward masking.
    return maskEnable && _isLoading.Count > 0;
  }
  /// <summary>
  /// 状態初期化関数。
  /// </summary>
  public static void Reset()
  {
    // _isLoading is left untouched here; ResetAndSetLoading is the path that also replaces it.
    _isLoading_hidden.Clear();
    _isWaiting.Clear();
    _change_delegete = null;
    maskEnable = true;
  }
  public static void ResetAndSetLoading(object call){
    Reset();
    // Replaces the dictionary with one holding only call, so earlier visible loads are dropped
    // without running the change callback or updating the symbol.
    _isLoading = new Dictionary<object, LoadingStatus>{{call,new LoadingStatus(call)}};
  }

  //on Awake
  private void Awake()
  {
    LoaderAwake();
  }
  //on Start
  private void Start()
  {
    LoaderStart();
    // LoaderStart runs before the coroutine starts, so settings it loads are in place when
    // ImplementLoad begins.
    StartCoroutine(ImplementLoad());
  }

  protected virtual void LoaderAwake()
  {
  }
  protected virtual void LoaderStart()
  {
  }
  protected virtual IEnumerator ImplementLoad()
  {
    yield break;
  }
}
