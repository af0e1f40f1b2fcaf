/*
 * Coroutine that turns one UriElement into a GameObject or a side effect, writing the outcome into
 * its result object and setting loaded at the very end. A static list throttles concurrent loads
 * across all instances: each coroutine waits in 0.02 s steps until fewer than 20 loads are in
 * flight, adds its result as a token, and removes it when done. Branches are tried in a fixed
 * order: Find under the handle's parent, asset bundle, Resources, sequence character, audio,
 * balloon mark, stage name, and otherwise a placeholder object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public class FactoryPrefabResult
{
    /// <summary>
    /// Stays null for the audio, balloon and stage branches, and when Find fails.
    /// </summary>
    public GameObject gameObject;
    /// <summary>
    /// Set to true only as the coroutine's last step, after the limiter token is released.
    /// </summary>
    public bool loaded;
}

public class FactoryPrefabFromUriElement : FactoryPrefab
{
    /// <summary>
    /// Used both as the output and as this instance's token in the static limiter.
    /// </summary>
    public FactoryPrefabResult result = new FactoryPrefabResult();

    private static readonly float LOADER_INTERVL_TIME   = 0.02f;
    private static readonly int   LOADER_MAXHUNDLE_COUNT= 20;
    private static List<object> staticLoadLimiter = new List<object>();
    /// <summary>
    /// Example: with 20 tokens in the list, 20 &gt; 20 is false, so new loads keep waiting until
    /// one finishes.
    /// </summary>
    public static bool isReady{ get{ return LOADER_MAXHUNDLE_COUNT > staticLoadLimiter.Count; } }

    public IEnumerator LoadFromUriElement(UriElement element, LoadPrefabs hundle){
        // 親要素から継承する
        element.assetbundle = element.assetbundle != null? element.assetbundle : hundle.assetbundle;

        // Elements flagged as Resources drop any bundle name, which skips the asset-bundle branch
        // and falls through to the plain Resources load.
        if(element.isResources){
            element.assetbundle =  null;
        }

        while(!isReady){
            yield return new WaitForSeconds( LOADER_INTERVL_TIME );
        }

        // There is no yield between the readiness check and this Add, so the count cannot rise
        // past the limit.
        staticLoadLimiter.Add( result );

        // アップロードを順に読み込み
        if(element.find != null)
        {
            try{
                // The search is relative to the handle's parent; a missing child makes .gameObject
                // throw, which is caught and logged and leaves gameObject null.
                result.gameObject = hundle.transform.parent.Find(element.find).gameObject;
            }
            catch(Exception e){
                Debug.LogError( "***** Missing at Find *****\nto {0}\nfrom {1}\n\n {2} \n {3}", element.find, hundle.transform.parent, LoadUri.getUriName( hundle.transform ),e );
            }
        }else if(element.resource != null && element.assetbundle != null)
        {
            string ab = element.assetbundle;
            var loader = new FactoryAssetFromAssetBundle<GameObject>();

            // まずは、加算を行う
            hundle.StartCoroutine( loader.loadAsync( ab, null, true, false ) );

            var loop = new TryLoop(0).setMethod( ()=>{ return !loader.isLoaded; } );

            while(loop.Next()){
                yield return true;
            }
            // 加算のできたアセットバンドルを再度読みこむのはメモリの戦略上バカである気がしますが、とりあえず実装してみる。

            // アセットバンドル名がわかっているものは、再度加算読み込みを用いることでアセットバンドルの操作を加算のみで使用することを可能にする。
            if(loader.Contains( ab, element.resource_tryname )){
                // 加算読み込みしたアセットバンドルから再度読み込み
                hundle.StartCoroutine( loader.loadAsync( ab, LoadPrefabs.isAssetBundlePreload(element)? null: element.resource_tryname, LoadPrefabs.isInstiate(element), false ) );
            }else{
                // 加算読み込みしたアセットバンドルから再度読み込み
                hundle.StartCoroutine( loader.loadAsync( ab, LoadPrefabs.isAssetBundlePreload(element)? null: element.resource, LoadPrefabs.isInstiate(element), false ) );
            }
            var loop2 = new TryLoop().setMethod( ()=>{ return !loader.isLoaded; } );
            while(loop2.Next()){
                yield return true;
            }

            // Read only after the second wait on the same loader instance.
            result.gameObject = loader.LoadAsyncResult;
        }

        // 単純なリソース読み込み
        else if(element.resource != null)
        {
            // The path is basedirectory plus resource, e.g. "Prefabs/" and "Hero" give
            // "Prefabs/Hero"; elements marked for instantiation get a scene copy, others only the
            // loaded prefab.
            result.gameObject = LoadPrefabs.isInstiate(element)? FactoryPrefab.Create(hundle.basedirectory +element.resource) : FactoryPrefab.Load<GameObject>(hundle.basedirectory +element.resource);
        }
        else if(LoadPrefabs.isSequence( element ))
        {
            result.gameObject = ISequenceHundle.getCharacter( element );
        }
        // サウンド再生
        else if(isAudioManager( element ))
        {
            // Both calls run for the same element, so it can start one sound and stop another; the
            // element is then marked Destroy.
            playAudio( element );
            stopAudio( element );
            element.Destroy = true;
        }
        // 吹き出しマークの表示。
        else if(element.balloon != null){
            changeBalloonMark( element );
        }
        //eg.: prologue
        else if( element.stageName != null ) {
            // Only a static stage name is recorded; no object is produced.
            StageSpec.stagename = element.stageName;
        }
        else
        {
            // デバッグ用オブジェクトの生成
            result.gameObject = new GameObject("_created");
            LoaderAttatch.CreateAutoComponentObject( result.gameObject, false );
        }
        // Releases this load's slot in the limiter before loaded is raised.
        staticLoadLimiter.Remove( result );
        result.loaded = true;
    }

    private bool isAudioManager(UriElement element){
        // True when any of the five audio fields is non-empty.
        return 
            !string.IsNullOrEmpty( element.ReqBGM ) ||
            !string.IsNullOrEmpty( element.ReqSE ) ||
            !string.IsNullOrEmpty( element.ReqVoice ) ||
            !string.IsNullOrEmpty( element.ReqSELoop ) ||
            !string.IsNullOrEmpty( element.StopAudio );
    }

    private void playAudio(UriElement element){
        if(SystemBase<AudioManager2>.Instance == null){ return; }

        // BGM鳴らす
        if (element.ReqBGM != null)
        {
            SystemBase<AudioManager2>.Instance.StopAndPlayBGM(
                element.ReqBGM,
                element.ReqBGM_isLoop,
                60,
                !string.IsNullOrEmpty( element.ReqBGM_Intro )? element.ReqBGM_Intro : null,
                !string.IsNullOrEmpty( element.assetbundle )? element.assetbundle : null
            );
        }
        else if(element.ReqSE != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE(element.ReqSE,
                !string.IsNullOrEmpty( element.assetbundle )? element.assetbundle : null);
        }
        else if(element.ReqSELoop != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSELoop(element.ReqSELoop,
                !string.IsNullOrEmpty( element.assetbundle )? element.assetbundle : null);
        }
        else if(element.ReqVoice != null)
        {
            SystemBase<AudioManager2>.Instance.ReqVoice(element.ReqVoice,
                !string.IsNullOrEmpty( element.assetbundle )? element.assetbundle : null);
        }
    }

    private void stopAudio(UriElement element){
        if(SystemBase<AudioManager2>.Instance == null){ return; }

        if(element.StopAudio != null)
        {
            // Only the exact strings "BGM", "SE" and "SELoop" act; any other value stops nothing.
            switch(element.StopAudio){
            case "BGM":
                SystemBase<AudioManager2>.Instance.StopBGM(0);
                break;
            case "SE":
                SystemBase<AudioManager2>.Instance.StopSE();
                break;
            case "SELoop":
                SystemBase<AudioManager2>.Instance.StopSELoop();
                break;
            }
        }
    }

    /// <summary>
    /// 会話の進行に応じて吹き出し上のマークを変更。
    /// </summary>
    private void changeBalloonMark(UriElement element) {
        // An element whose name matches no object is skipped; a missing "balloon" child is skipped.
        var target = GameObject.Find(element.name);
        if (target == null) { return; }
        var bln = target.transform.FindChild("balloon");
        if (bln) {
            // The balloon is activated before its mark is set, so the mark change happens on a
            // visible balloon.
            bln.gameObject.SetActive(true);
            AdvBalloonSettings showBalloon = bln.GetComponent<AdvBalloonSettings>();
            showBalloon.setMark(element.balloon);
        }
    }
}
