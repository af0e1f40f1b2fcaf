/*
 * Static helpers around the asset-bundle loaders. CleanCache wipes the caches and saved settings,
 * then reboots through OnBoot and waits for Caching.ready before continuing. The
 * AtDefaultOrTutorial members route to the tutorial or main loader according to Account.IsTutorial
 * at call time. Reload<T> restarts location T, queues a completion check, and sets the loader's
 * AddPreAction so that the download begins from the loader's own pre-action.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;





public static class UtilityAssetBundleLoading
{
    public static bool develop {
        get {
            return LoaderSetting.instance.Debug_LoadStreaming;
        }
    }
    /// <summary>
    /// Needs an OnBoot in the scene. Reboot receives cll, which cleans Unity's cache and runs the
    /// given exec only once Caching.ready is true.
    /// </summary>
    public static void CleanCache()
    {
        string DebugName = "UtilityAssetBundleLoading.CleanCache";
        LoadBase.isLoading (true, DebugName);
        AssetBundleCacheIO.ClearNow (true);
        SaveGameList<ABSettingFormat, ABSettingSaveJsonData>.Delete ();
        OnBoot boot = GameObject.FindObjectOfType<OnBoot> ();

        Action<Action> cll = (exec) => {
            Caching.CleanCache ();
            Action act = () => {
                exec ();
                Debug.Log ("finished Caching.CleanCache()");
            };
            boot.StartCoroutine (checkCacheReady (act));
        };
        boot.Reboot (cll);
    }
    /// <summary>
    /// Yields one frame per check until Caching.ready, then calls callback once and stops.
    /// </summary>
    static IEnumerator checkCacheReady (Action callback)
    {
        while (true) {
            if (Caching.ready) {
                callback ();
                yield break;
            }
            yield return true;
        }
    }


    /// <summary>
    /// Clears the tutorial loader's location when Account.IsTutorial is true, otherwise the main
    /// loader's.
    /// </summary>
    public static void ClearLocation () { 
        if (Account.IsTutorial) {
            LocationEntityBase<AssetBundleTutorialLoading>.ClearLocation ();
        } else { 
            LocationEntityBase<AssetBundleLoading>.ClearLocation ();
        }
    }

    public static void ReloadAtDefaultOrTutorial (Action callback, Action error = null) {
        if (Account.IsTutorial) {
            IAssetBundleDL<AssetBundleTutorialLoading>.Reload (callback, error);
        } else { 
            IAssetBundleDL<AssetBundleLoading>.Reload (callback, error);
        }
    }
    public static void ReadyAtDefaultOrTutorial (Action callback, Action error = null) {
        if (Account.IsTutorial) {
            IAssetBundleDL<AssetBundleTutorialLoading>.Ready (callback, error);
        } else { 
            IAssetBundleDL<AssetBundleLoading>.Ready (callback, error);
        }
    }

    public static void UpdateAndReadyAtDefaultOrTutorial (Action callback, Action error = null) {
        if (Account.IsTutorial) {
            IAssetBundleDL<AssetBundleTutorialLoading>.UpdateAndReady (callback, error);
        } else { 
            IAssetBundleDL<AssetBundleLoading>.UpdateAndReady (callback, error);
        }
    }

    public static bool isFinishAtDefaultOrTutorial{ 
        get {
            if (Account.IsTutorial) {
                return IAssetBundleDL<AssetBundleTutorialLoading>.isFinish;
            } else { 
                return IAssetBundleDL<AssetBundleLoading>.isFinish;
            }
        }
    }






    /// <summary>
    /// cb runs only if the loader ends with isLoadedOfAllAssets set. OnMissingConfig becomes the
    /// missing-config callback given to LoadXml.
    /// </summary>
    public static void Reload<T> (Action cb, Action OnMissingConfig, IAssetBundleReloadSetting setting) where T : class
    {
        if (develop) {
            Debug.Log ("call Reload @ {0}/ isLoadAsset :{1}, fromServer: {2}",
                typeof(T),
                setting.type,
                setting.fromServer);
        }
        // Both callbacks get a no-op base so the develop-only logging can be appended with +=, and
        // neither is null when passed to LoadXml.
        Action OnLoadedConfig = null;
        if (OnLoadedConfig == null) {
            OnLoadedConfig = () => {
            };
        }
        if (OnMissingConfig == null) {
            OnMissingConfig = () => {
            };
        }
        OnLoadedConfig += () => {
            if (develop) {
                Debug.Log (".OnLoadedConfig @ {0}", typeof(T));
            }
        };
        OnMissingConfig += () => {
            if (develop) {
                Debug.LogError (".OnMissingConfig @ {0}", typeof(T));
            }
        };

        LocationEntityBase<T>.ClearLocation ();
        LocationEntityBase<T>.LoadLocation ( () => {
        } );
        // Combines type, callback hash and Time.time, for example "Reload.AssetBundleLoading" +
        // hash + "12.5", so repeated reloads get distinct queue names.
        string queboxname = "Reload." + typeof(T).ToString () + cb.GetHashCode ().ToString () + Time.time.ToString ();

        int counter = 0;
        int countok = 10;
        // Sets loading progress on every check and becomes true only after isFinish has held for
        // more than countok checks. Because counter is compared before it is incremented, with
        // countok at 10 the twelfth finished check returns true.
        Func<bool> required = () => {
            LoadAssetBundle.setProgress (LoadAssetBundle.progress.Loading);
            if (IAssetBundleDL<T>.isFinish) {
                if (counter++ > countok) {
                    return true;
                }
            }
            return false;
        };

        // Clears progress in every case; cb is skipped if the instance is gone or has not loaded
        // all assets.
        Action complete = () => {
            IAssetBundleDL<T> a = LocationEntityBase<T>.getInstance () as IAssetBundleDL<T>;
            if (a != null) {
                if (a.isLoadedOfAllAssets) {
                    cb ();
                }
            }
            LoadAssetBundle.clearProgress ();
        };

        QueboxCollection.createQueboxAndAddQue (queboxname, required, complete);

        IAssetBundleDL<T> instance = LocationEntityBase<T>.getInstance () as IAssetBundleDL<T>;
      
        // This action runs later, from the instance's first AutoComponentPreActionFinished call
        // after it is set, and it must assign download before startDownload uses it.
        instance.AddPreAction = (()=>{
            instance.LoadSetting = setting;
            // isShowGauge follows view_information, so the preload loader's setting gets false.
            instance.LoadSetting.isShowGauge = instance.view_information ();
            Debug.Log ("********* instance.download {0}, {1}", typeof(T), AssetBundleDLFromXML.getController (typeof(T)));
            instance.download = AssetBundleDLFromXML.getController (typeof(T));
            // The list is read from the server only when fromServer and
            // LoaderSetting_Method.IS_RELEASE_BUNDLE are both true; otherwise false is passed.
            instance.download.LoadXml (setting.fromServer && LoaderSetting_Method.IS_RELEASE_BUNDLE, instance.getCategory (), OnLoadedConfig, OnMissingConfig);
        });
       


    }
}
