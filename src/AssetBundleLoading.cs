/*
 * Asset-bundle loader for the main content id. Its context-menu entry runs a full Reload and logs
 * when the callback fires.
 */
using UnityEngine;

public class AssetBundleLoading : IAssetBundleDL<AssetBundleLoading>
{
    [ContextMenu("Assetbundle.Reload")]
    void OnEditorReload () {
        Reload(() => Debug.Log ("execute reload ! "));
    }
    protected override string content_id ()
    {
        return LoaderSetting.assetbundle_content_id;
    }
    protected override void loadFinish ()
    {
        base.loadFinish ();
    }
}
