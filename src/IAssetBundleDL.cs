/*
 * Generic base for the asset-bundle loader locations, one per subclass T. Static helpers such as
 * Reload pass a reload setting to UtilityAssetBundleLoading.Reload, which sets AddPreAction on the
 * T instance. The first AutoComponentPreActionFinished call after that runs the action, which
 * assigns LoadSetting and download, and then queues the download. When download.get completes,
 * loadFinish sets isLoadedOfAllAssets, and isFinish reports that flag to waiters.
 */
using UnityEngine;
using System;

public abstract class IAssetBundleDL<T> : LocationDefault<T> where T : class
{
    public bool UpdateOnAssetBundle;
    public IAssetBundleReloadSetting LoadSetting;
    private bool isAddPreActionCalled;
    public Action AddPreAction;
    public AssetBundleDLFromXML download;
    public bool isLoadedOfAllAssets = false;

    protected abstract string content_id ();
    public virtual bool view_information ()
    {
        return true;
    }
    public override string AutoComponentName(){
        return null;
    }
    public override void setMessageTable(){
    }
    public virtual string getCategory(){
        return LoaderSetting.instance.Current_AssetBundleList_Name.ToString();
    }
    /// <summary>
    /// Returns false until AddPreAction is set. The first call after it is set runs the action and
    /// starts the download, still returning false, and later calls defer to the base check.
    /// isAddPreActionCalled is never reset here, so the action runs once per instance.
    /// </summary>
    public override bool AutoComponentPreActionFinished(){
        if (AddPreAction == null) {
            return false;
        } else if (!isAddPreActionCalled) {
            isAddPreActionCalled = true;
            if (AddPreAction != null) {
                AddPreAction ();
            }
            startDownload ();
            return false;
        } else {
            return base.AutoComponentPreActionFinished ();
        }
    }

    /// <summary>
    /// Queues act under this instance's hash code behind the condition download.isLoaded().
    /// download must already be assigned by AddPreAction. When download.get finishes, it calls
    /// loadFinish and turns LoadBase.maskEnable back on.
    /// </summary>
    private void startDownload ()
    {
        Action act = () => {
            if (UtilityAssetBundleLoading.develop) {
                Debug.Log ("* * * * * * callback of AssetBundleLoading.AutoComponentPreAction() * * * * * *");
            }
            download.get (() => {
                loadFinish ();
                LoadBase.maskEnable = true;
            }, content_id (), LoaderSetting.assetbundle_node, LoadSetting);
        };
        QueboxCollection.createQueboxAndAddQue (this.GetHashCode ().ToString (), () => {
            return download.isLoaded () == true;
        }, act);
    }
    /// <summary>
    /// Overrides must call base; otherwise isLoadedOfAllAssets stays false and isFinish reports
    /// false while the instance exists.
    /// </summary>
    protected virtual void loadFinish ()
    {
        isLoadedOfAllAssets = true;
        AssetBundleCacheIO.Clear ();
        Debug.Log ("finished of AssetBundleDLFromXML {0}", content_id ());
    }

    /// <summary>
    /// True when the T instance has loaded all assets, and also when no T instance exists, so an
    /// absent loader counts as finished.
    /// </summary>
    public static bool isFinish {
        get {
            return 
                (LocationEntityBase<T>.getInstance () != null && (LocationEntityBase<T>.getInstance () as IAssetBundleDL<T>).isLoadedOfAllAssets) ||
                (LocationEntityBase<T>.getInstance () == null);
        }
    }


    /// <summary>
    /// These helpers differ only in the setting they pass. Reload and ReloadLocal reload all
    /// assets, Ready and ReadyLocal download only the list, and UpdateAndReady updates assets only;
    /// the Local variants set fromServer to false.
    /// </summary>
    public static void Reload (Action cb, Action er = null)
    {
        UtilityAssetBundleLoading.Reload<T> (cb,
            er,
            new IAssetBundleReloadSetting () { type = IAssetBundleReloadSetting.loadType.AllReloadAsset });
    }
    public static void Ready (Action cb, Action er = null)
    {
        UtilityAssetBundleLoading.Reload<T> (cb,
            er,
            new IAssetBundleReloadSetting () { type = IAssetBundleReloadSetting.loadType.ListDownloadOnly });
    }

    public static void UpdateAndReady ( Action cb, Action er = null)
    {
        UtilityAssetBundleLoading.Reload<T> (cb,
            er,
            new IAssetBundleReloadSetting () { type = IAssetBundleReloadSetting.loadType.UpdateAssetOnly });
    }

    public static void ReadyLocal (Action cb, Action er = null)
    {
        UtilityAssetBundleLoading.Reload<T> (cb,
            er,
            new IAssetBundleReloadSetting () { fromServer = false, type = IAssetBundleReloadSetting.loadType.ListDownloadOnly });
    }
    public static void ReloadLocal (Action cb, Action er = null)
    {
        UtilityAssetBundleLoading.Reload<T> (cb,
            er,
            new IAssetBundleReloadSetting () { fromServer = false, type = IAssetBundleReloadSetting.loadType.AllReloadAsset });
    }
}
