/*
 * Loads a tips layout prefab from an asset bundle and attaches it under this object each time the
 * object is re-enabled. OnDisable marks the object initialized and destroys any loaded instance,
 * so the first enable does nothing and loading starts only from later enables. The mIsLoading flag
 * blocks overlapping loads until the coroutine finishes or the object is disabled again.
 */
using UnityEngine;
using System;
using System.Collections;

public class TipsLoadObject : MonoBehaviour
{
    private bool mIsInitialized;

    private bool mIsLoading;

    private GameObject mLoadingObj;

    void OnEnable()
    {
        if (!mIsInitialized) return;
        if (mLoadingObj == null && !mIsLoading)
        {
            StartCoroutine("LoadMatchingTips");
        }
    }

    void OnDisable()
    {
        mIsInitialized = true;
        DestroyLoadingObj();
        mIsLoading = false;
    }

    IEnumerator LoadMatchingTips()
    {
        mIsLoading = true;

        FactoryAssetFromAssetBundle<GameObject> loader = new FactoryAssetFromAssetBundle<GameObject>();

        Debug.Log("**************** LoadMatchingTips Start");
        // The bundle load runs as its own coroutine, and this one polls its isLoaded flag through
        // TryLoop, waiting one frame per iteration.
        StartCoroutine(loader.loadAsync("UI_LobbyCoop", "UI_layout_coop_loading", false, false));

        TryLoop loop = new TryLoop().setMethod(() => { return !loader.isLoaded; });
        while (loop.Next())
        {
            yield return true;
        }

        // On a null result the coroutine ends with mIsLoading still true, so OnEnable will not
        // start another load until OnDisable resets it.
        if (loader.LoadAsyncResult == null)
        {
            yield break;
        }

        mLoadingObj = FactoryPrefab.Create(loader.LoadAsyncResult, gameObject);

        // Sets the layer on this object so the new child shows in the Screen layer.
        NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("Screen"));
        mIsLoading = false;
        Debug.Log("********************** LoadMatchingTips end");
    }

    private void DestroyLoadingObj()
    {
        if (mLoadingObj != null)
        {
            UnityEngine.Object.Destroy(mLoadingObj);
        }
    }
}
