/*
 * Asset-bundle loader for the tutorial content id. The UtilityAssetBundleLoading helpers pick it
 * instead of AssetBundleLoading when Account.IsTutorial is true.
 */
using UnityEngine;

public class AssetBundleTutorialLoading : IAssetBundleDL<AssetBundleTutorialLoading>
{
    [ContextMenu("Assetbundle.Reload")]
    void OnEditorReload () {
        Reload(() => Debug.Log ("execute reload ! "));
    }
    protected override string content_id ()
    {
        return LoaderSetting.assetbundle_content_tutorialid;
    }
    protected override void loadFinish ()
    {
        base.loadFinish ();
    }
}
