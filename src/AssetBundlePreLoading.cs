/*
 * Asset-bundle loader for the preload content id. Because view_information returns false, Reload
 * sets isShowGauge to false for this loader.
 */
using UnityEngine;

public class AssetBundlePreLoading : IAssetBundleDL<AssetBundlePreLoading>
{
    [ContextMenu("Assetbundle.Reload")]
    void OnEditorReload () {
        Reload(() => Debug.Log ("execute reload ! "));
    }
    protected override string content_id()
    {
        return LoaderSetting.assetbundle_content_preloadid;
    }

    protected override void loadFinish ()
    {
        base.loadFinish ();
    }
    public override bool view_information ()
    {
        return false;
    }
}
