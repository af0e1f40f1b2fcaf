/*
 * Options for one loader reload: the load type and source, cache and gauge flags, per-bundle
 * entries, and callbacks.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class IAssetBundleReloadSetting
{
    public IAssetBundleReloadSetting.loadType type;
    public IAssetBundleReloadSetting.accessFrom access;
    public enum loadType
    {
        AllReloadAsset, UpdateAssetOnly, ListDownloadOnly
    }
    public enum accessFrom
    {
        DownloadList, FactoryAsset
    }
    public bool fromServer = true;
    public bool isCacheAccesss = true;
    public bool isShowGauge;
    public Dictionary<string, ABundleHundler> entries = new Dictionary<string, ABundleHundler> ();
    public Action<ABundleHundler, AssetBundleDLFromXML.AddDownloadType> AddList;
    public Action callback;
    public IAssetBundleReloadSetting(bool f = true, loadType isload = loadType.AllReloadAsset)
    {
        fromServer = f;
        type = isload;
        // isCacheAccesss is only ever forced off here; it stays true when
        // LoaderSetting.instance.ASSETBUNDLE_isLoginAtReady is set.
        if (!LoaderSetting.instance.ASSETBUNDLE_isLoginAtReady)
            isCacheAccesss = false;
    }
}
