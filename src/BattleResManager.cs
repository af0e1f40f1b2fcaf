/*
 * Collects asset bundle resources to preload for a battle, loads them on request and hands out the
 * loaded prefabs by bundle and resource name. AddFixStartLoad registers the fixed list plus enemy,
 * medal and item entries; reqLoading then flags a start that Update turns into the LoadingResource
 * coroutine, and IsFinishLoading reports when that run and the loader's enemy display are done.
 * During a run each bundle loads in its own coroutine, resources inside one bundle load one after
 * another, and a progress ratio with the chosen enemy's sprite is passed to
 * LoaderSymbolController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleResManager : SystemBase<BattleResManager>
{
    private class ResourceInfo
    {
        public bool mIsLoad = false;
        public GameObject mObject = null;
    }

    bool mReqStartLoad = false;
    bool mIsStartLoading = false;
    /// <summary>
    /// Keyed by bundle name, then resource name; each resource appears at most once per bundle.
    /// </summary>
    Dictionary<string, Dictionary<string, ResourceInfo>> mResourceList = new Dictionary<string, Dictionary<string, ResourceInfo>>();

    //--------------------------------------

    public void reqLoading(bool unloadBundle=false)
    {
        mReqStartLoad = true;
    }
    /// <summary>
    /// False while a start is requested but not yet begun, while the coroutine runs, or while
    /// LoaderSymbolController.chkEnemyRun returns false, so all three must clear.
    /// </summary>
    public bool IsFinishLoading
    {
        get
        {
            if(mReqStartLoad) {
                return false;
            }
            if(mIsStartLoading) {
                return false;
            }
            if(!LoaderSymbolController.chkEnemyRun()) {
                return false;
            }
            return true;
        }
    }

    public void AddLoadResource(string assetbundle, string resource)
    {
        // Null or empty names and repeats are ignored, so the helpers below can register the same
        // medal or atlas more than once without harm.
        if (string.IsNullOrEmpty(assetbundle) || string.IsNullOrEmpty(resource))
        {
            return;
        }

        if (mResourceList.ContainsKey(assetbundle))
        {
            if (mResourceList[assetbundle].ContainsKey(resource))
            {
                return;
            }
            mResourceList[assetbundle].Add(resource, new ResourceInfo());
        }
        else
        {
            mResourceList.Add(assetbundle, new Dictionary<string, ResourceInfo>());
            mResourceList[assetbundle].Add(resource, new ResourceInfo());
        }
    }

    /// <summary>
    /// Returns null for unknown names and, with a warning, for resources not yet loaded; a loaded
    /// entry can still hold null if its load produced nothing.
    /// </summary>
    public GameObject GetLoadResource(string assetbundle, string resource)
    {
        if(!mResourceList.ContainsKey(assetbundle)) {
            return null;
        }
        Dictionary<string, ResourceInfo> linfo = this.mResourceList[assetbundle];
        if(!linfo.ContainsKey(resource)){
            return null;
        }
        if(!linfo[resource].mIsLoad){
            Debug.LogWarning( "resource not ready {0}:{1}", assetbundle, resource  );
            return null;
        }
        return linfo[resource].mObject;
    }

    public void ReleaseAll()
    {
        // Drops every entry, so the next run loads everything again.
        mResourceList.Clear();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(mReqStartLoad) {
            mReqStartLoad = false;
            // The flag is cleared before starting, so several reqLoading calls in one frame start
            // a single run.
            StartCoroutine(LoadingResource());
        }
    }

    private IEnumerator LoadingResource()
    {
        Debug.Log("==================== LoadingResource Start ====================");
        mIsStartLoading = true;

        foreach (KeyValuePair<string, Dictionary<string, ResourceInfo>> bundle in mResourceList)
        {
            StartCoroutine(LoadingResourceSub(bundle));
        }

        // Waits one frame before the first progress count.
        yield return true;
        while(true){
            bool isEndAll = true;
            int assetNum = 0;
            int LoadNum = 0;
            foreach (KeyValuePair<string, Dictionary<string, ResourceInfo>> bundle in mResourceList)
            {
                foreach (KeyValuePair<string, ResourceInfo> resource in bundle.Value)
                {
                    assetNum++;
                    if (!resource.Value.mIsLoad) { continue; }
                    LoadNum++;
                }
            }
            // EntryCntMax keeps the largest total seen since AddFixStartLoad reset it, and
            // EntryCnt is the number of entries marked loaded; e.g. 12 of 40 reports 0.3.
            if(EntryCntMax < assetNum) { EntryCntMax = assetNum; }
            EntryCnt = LoadNum;
            if(EntryCnt < 0) { EntryCnt = 0; }
            if (enemyObj == null)
            {
                // The enemy prefab is registered under the same name as its bundle in
                // AddFixStartLoad and is looked up every frame until it has loaded.
                enemyObj = SystemBase<BattleResManager>.Instance.GetLoadResource(enemyAsset, enemyAsset);
            }
            if (enemyObj!=null)
            {
                // The prefab is expected to have an anim/l_move child with a SpriteRenderer, whose
                // sprite goes to the loading display together with the ratio.
                GameObject tempobj = enemyObj.transform.Find("anim/l_move").gameObject;
                Sprite tempSprite = tempobj.GetComponent<SpriteRenderer>().sprite;
                LoaderSymbolController.SetBattleSprite(tempSprite, tempobj);
                EnemyPar = (float)EntryCnt / (float)EntryCntMax;
                Debug.Log("************************************************ Loading CHK {0}/{1}/{2}/",EntryCnt,EntryCntMax, EnemyPar);
                LoaderSymbolController.setEnemyPar(EnemyPar);
            }

            // The run ends only when every entry is marked loaded, including entries whose load
            // returned null.
            foreach (KeyValuePair<string, Dictionary<string, ResourceInfo>> bundle in mResourceList)
            {
                foreach (KeyValuePair<string, ResourceInfo> resource in bundle.Value)
                {
                    if (!resource.Value.mIsLoad)
                    {
                        isEndAll = false;
                        break;
                    }
                }
                if (!isEndAll)
                {
                    break;
                }
            }
            if (isEndAll)
            {
                break;
            }
            yield return true;
        }
        mIsStartLoading = false;
        Debug.Log("==================== LoadingResource End ====================");
    }

    private IEnumerator LoadingResourceSub(KeyValuePair<string, Dictionary<string, ResourceInfo>> bundle)
    {
        Debug.Log("**************** LoadingResource Start Bundle {0} **********************",bundle.Key);

        FactoryAssetFromAssetBundle<GameObject> loader ;
        // This enumeration spans yields, so adding a resource to this bundle while it runs would
        // make the Dictionary enumerator throw.
        foreach (KeyValuePair<string, ResourceInfo> resource in bundle.Value)
        {
            // Entries already loaded with an object are kept; anything else, including an earlier
            // null result, is loaded again.
            if (resource.Value.mIsLoad && resource.Value.mObject != null)
            {
                Debug.Log("******** Still Loaded {0}", resource.Key);
                continue;
            }
            resource.Value.mIsLoad = false;
            loader = new FactoryAssetFromAssetBundle<GameObject>();
            
            Debug.Log("**************** LoadingResource Start ({0},{1})",bundle.Key, resource.Key);
            // The load runs as a coroutine on the BackGroundFrame instance, while this coroutine
            // polls loader.isLoaded each frame.
            LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(bundle.Key, resource.Key, false, false));
            TryLoop loop = new TryLoop(0).setMethod(() => { return !loader.isLoaded; });
            while (loop.Next())
            {
                yield return true;
            }
            // mIsLoad is set even when LoadAsyncResult is null, so the overall wait in
            // LoadingResource still ends.
            resource.Value.mObject = loader.LoadAsyncResult;
            resource.Value.mIsLoad = true;
            Debug.Log("**************** {0}", resource.Value.mObject != null ? resource.Value.mObject.ToString() :  "null");
        }
        Debug.Log("**************** LoadingResource End Bundle {0} **********************", bundle.Key);
    }

    private string enemyAsset;
    private GameObject enemyObj = null;
    private int EntryCnt = 0,EntryCntMax = 0;
    private float EnemyPar = 0;

    /// <summary>
    /// Registers everything LoadingResource will load and resets the progress fields it reads, so
    /// it belongs before reqLoading.
    /// </summary>
    public void AddFixStartLoad()
    {
        Debug.Log("<color=#ffff00>AddLoadResource loading... start//////{0}</color>", mResourceList.Count);
        Dictionary<string, EnemySetting> LoadEnemySetting = ILoadJsonUserDefault<EnemySetting>.GetInstance().GetAll();
        bool resultEnemy = false;   //ボスデータをみつけたかフラグ
        // Keys are built as Enemy01, Enemy02 and so on up to the entry count; the first one whose
        // appEnemyType parses to BOSS supplies enemyAsset and later ones are skipped. Enum.Parse
        // throws on a name that is not an eEnemyType member.
        for (int i = 0; i < LoadEnemySetting.Count; i++)
        {
            if(resultEnemy) { continue; }
            string key = string.Format("Enemy{0:00}", i + 1);
            if (LoadEnemySetting.ContainsKey(key) && (ChrDefine.eEnemyType)Enum.Parse(typeof(ChrDefine.eEnemyType), LoadEnemySetting[key].appEnemyType) == ChrDefine.eEnemyType.BOSS)
            {
                resultEnemy = true;
                enemyAsset = LoadEnemySetting[key].assetbundle;
                AddLoadResource(enemyAsset, enemyAsset);
                AddLoadResource(enemyAsset, "atlas_" + enemyAsset + "_stand");
            }
        }
        if (!resultEnemy)
        {
            // With no boss, Enemy01 supplies the enemy bundle; the indexer throws if that key is
            // missing.
            enemyAsset = LoadEnemySetting["Enemy01"].assetbundle;
            AddLoadResource(enemyAsset, enemyAsset);
        }
        LoaderSymbolController.startEnemyUpdate();
        EnemyPar = 0;
        enemyObj = null;
        EntryCnt = 0; EntryCntMax = 0;
        AddLoadResource(LoaderSetting.quest_asset, "KeepOutLine01");
        AddLoadResource(LoaderSetting.quest_asset, "AttackTriangle01");

        AddLoadResource(LoaderSetting.ui_quest_asset, "UI_parts_teamskill");
        AddLoadResource(LoaderSetting.ui_quest_asset, "UI_layout_teamskill");
        AddLoadResource(LoaderSetting.ui_quest_asset, "UI_layout_enemyskill");
        AddLoadResource(LoaderSetting.ui_quest_asset, "UI_parts_anim_skill_history");
        AddLoadResource(LoaderSetting.ui_quest_asset, "UI_parts_anim_miss");       // ダメージ生成時に使うアニメPrefabのよー

        AddLoadResource(LoaderSetting.ui_quest_asset,       "UI_parts_anim_value");
        AddLoadResource(LoaderSetting.ui_quest_asset,       "UI_parts_HUD_gauge");          // HUDゲージ
        AddLoadResource(LoaderSetting.ui_quest_asset,       "UI_parts_damage_value");       // DmgPop用ダメージ
        AddLoadResource(LoaderSetting.ui_quest_asset,       "UI_parts_warning");            // WarningStopper
        AddLoadResource(LoaderSetting.character_asset,      "enemy_appearance");
        AddLoadResource(LoaderSetting.character_asset,      "chara_stand");
        AddLoadResource(LoaderSetting.character_asset,      "enemy_stand");
        LoadingMedalAtlasAsset();
        LoadingVoiceAsset();
        LoadingItemAsset();
        LoadingBlankMedalAsset();
        LoadingBadStatusUIEftAsset();
        LoadingKuruKuru();
    }

    public void AddVoiceFromChrType(string chrType)
    {
    }

    /// <summary>ボイスのアセットバンドルのロード</summary>
    private void LoadingVoiceAsset()
    {
        string VoiceAsset = string.Empty;

        Dictionary<string, EnemySetting> LoadEnemySetting = ILoadJsonUserDefault<EnemySetting>.GetInstance().GetAll();

        for (int i = 0; i < LoadEnemySetting.Count; i++)
        {
            string key = string.Format("Enemy{0:00}", i + 1);
            // Unlike AddFixStartLoad this compares the string directly and does not stop at the
            // first boss, so with several bosses the last one's voice bundle is the name recorded.
            if (LoadEnemySetting.ContainsKey(key) && LoadEnemySetting[key].appEnemyType == "BOSS")
            {
                // Names without a case fall back to the same bundle as the first case.
                switch (LoadEnemySetting[key].chrName)
                {
                    case "殺せんせー":
                        VoiceAsset = LoaderSetting.voice_koro_battle_asset;
                        break;
                    case "烏間 惟臣":
                        VoiceAsset = LoaderSetting.voice_karasuma_battle_asset;
                        break;
                    case "イリーナ・イェラビッチ":
                        VoiceAsset = LoaderSetting.voice_bitch_battle_asset;
                        break;
                    default:
                        VoiceAsset = LoaderSetting.voice_koro_battle_asset;
                        break ;
                }

                // The voice bundle goes to AssetBundleDLFromXML rather than to mResourceList, so
                // LoadingResource neither waits for it nor counts it.
                AssetBundleDLFromXML.LoadFromKeys(new string[] { VoiceAsset }, () => { }, true);
                LoaderSetting.instance.mUseVoiceAssetName = VoiceAsset;
            }

        }
    }
    /// <summary>アイテムのアセットバンドル追加</summary>
    private void LoadingItemAsset()
    {
        AddLoadResource(LoaderSetting.item_asset, "item_0001");
        AddLoadResource(LoaderSetting.item_asset, "item_0002");
        AddLoadResource(LoaderSetting.item_asset, "item_0003");
        AddLoadResource(LoaderSetting.item_asset, "item_0004");
        AddLoadResource(LoaderSetting.item_asset, "item_0005");
        AddLoadResource(LoaderSetting.item_asset, "item_0006");
        AddLoadResource(LoaderSetting.item_asset, "item_0007");
        AddLoadResource(LoaderSetting.item_asset, "item_0008");
        AddLoadResource(LoaderSetting.item_asset, "item_0009");
        AddLoadResource(LoaderSetting.item_asset, "item_1000");

    }
    /// <summary>なりかけアセットバンドル追加</summary>
    private void LoadingBlankMedalAsset()
    {

        Dictionary<string, PlayerSetting> LoadPlayerSetting = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();

        for (int i = 0; i < LoadPlayerSetting.Count; i++)
        {
            string key = string.Format("Player{0:00}", i + 1);
            if (LoadPlayerSetting.ContainsKey(key))
            {
                int element = LoadPlayerSetting[key].element;
                int chara_rare = LoadPlayerSetting[key].chara_rare;
                if(chara_rare <= 0)
                {
                    chara_rare = 1;
                }
                // Rarity is raised to at least 1 before the name is built: element 2 with rarity 0
                // gives medal_2_1.
                string monsukaru = "medal_" + element.ToString() +"_" + chara_rare.ToString();

                AddLoadResource(LoaderSetting.character_asset,monsukaru );
            }
        }
    }
    private void LoadingBadStatusUIEftAsset()
    {
        AddLoadResource(LoaderSetting.effect_asset, "eff_UI_0000");
        AddLoadResource(LoaderSetting.effect_asset, "eff_3D_0000");
        AddLoadResource(LoaderSetting.effect_asset, "eff_UI_1000");
    }

    private void LoadingKuruKuru()
    {
        AddLoadResource(LoaderSetting.character_asset, "effect_medal01");
        AddLoadResource(LoaderSetting.character_asset, "effect_medal02");
        AddLoadResource(LoaderSetting.character_asset, "effect_medal02 1");
    }

    #region Medal Atlas

    /// <summary>チュートリアル用に使うメダルアトラスのバンドル読みこみ</summary>
    private void LoadingMedalAtlasAsset()
    {
        // チュートリアル
        if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
        {
            AddLoadResource("chara_0254", "atlas_chara_0254");
            AddLoadResource("chara_0153", "atlas_chara_0153");
            AddLoadResource("chara_0042", "atlas_chara_0042");
            AddLoadResource("chara_0070", "atlas_chara_0070");
            AddLoadResource("chara_0554", "atlas_chara_0554");
            // The tutorial's decided gacha character id is padded to four digits, so 42 gives
            // bundle chara_0042 and atlas atlas_chara_0042; if that matches a fixed entry above,
            // AddLoadResource ignores the repeat.
            AddLoadResource(string.Format("chara_{0:d4}", Account.getTutorial.DecideCharIDGasya), string.Format("atlas_chara_{0:d4}", Account.getTutorial.DecideCharIDGasya));
            // Registers medal_1_1 through medal_3_5, 15 entries, then returns without reading
            // player settings.
            for (int i = 1; i < 4; i++)
            {
                for (int j = 1; j < 6; j++)
                {
                    AddLoadResource(LoaderSetting.character_asset, "medal_" + i + "_" + j);
                }
            }
            return;
        }
        Dictionary<string, PlayerSetting> LoadPlayerSetting = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();
        for (int i = 0; i < LoadPlayerSetting.Count; i++)
        {
            string key = string.Format("Player{0:00}", i + 1);
            if (LoadPlayerSetting.ContainsKey(key))
            {
                // Each player's atlas is named atlas_ followed by that player's bundle name and is
                // loaded from that same bundle.
                AddLoadResource(LoadPlayerSetting[key].assetbundle, "atlas_" + LoadPlayerSetting[key].assetbundle);
            }
        }
    }

    #endregion
}
