/*
 * Runs the gacha result screen as a step machine that `updateControll` advances once per frame
 * through `gachaResultStep`. First it waits for the production object and plays the Animator
 * intro. It then reveals the drawn monsters, either as a single get-card state or as a list shown
 * card by card. Once the list is dismissed, it compares the owned monsters captured in
 * `ResultSetting` with the owned monsters now to pair new normal cards with same-`inventoryId`
 * bases. It sends those pairs one base at a time through `LoadJsons_CombineInventory` and shows
 * each outcome in `MonsterStrengtheningResult`. The `Attach_` handlers fill the prefab fields that
 * `InitResultList` needs before anything appears.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GachaResult : UIControllBase
{
    // ===============  メンバ変数  ===============
    //-- Prefab
    private GameObject prefabCard;
    //-- 外部データ
    private GachaMainResult gachaMainResult;
    //-- Object
    private GameObject prefabResultList;        // ガチャリザルトカード
    private GachaResultList gachaResultList;    // ガチャリザルトカード（リストクラス)

    private CardUpWindow cardUpWindow;
    //-- 他クラスデータ
    private LLState_Lobby_GachaResult lobbyclass;

    // ---
    private List<ResultData> resultList;
    /// <summary>
    /// Position in `resultList` of the next card to reveal in the list flow; only `OnDetailBack`
    /// advances it, in the `ResultWait` step.
    /// </summary>
    private int newDetailIndex;
    /// <summary>
    /// Highest `chara_rare` among the results, or 0 when there are none; it feeds the Animator
    /// "rare" parameter and the foreign sprite.
    /// </summary>
    private int rareIndex;
    private LoadJsons_CombineInventory AutoCombineInventory;
    private CombineInventoryResult resultCombineInventory;
    /// <summary>
    /// Owned monsters with `trn` set, captured in `ResultSetting` before the
    /// `MonsterManager.Reload` that follows it; `checkCombineMonsterJoin` subtracts these to find
    /// the monsters added since.
    /// </summary>
    private List<MonsterJoin> base_mj = new List<MonsterJoin>();
    /// <summary>
    /// Pending base/material pairs; each `requestCombine` call removes every pair sharing the first
    /// pair's base.
    /// </summary>
    private List<AutoCombineData> combine = new List<AutoCombineData>();

    // 強化結果
    private MonsterStrengtheningResult strengtheningResult;
    private GameObject prefabStrengtheningResult;
    private GameObject prefabLevelUpMessage;
    private GameObject prefabGreatMessage;
    private GameObject prefabSuccessMessage;
    private GameObject prefabRebirth;
    private GameObject prefabSkillName;
    private GameObject prefabLevelUpObject;
    private GameObject prefabSkillUpObject;

    private GachaResultStep gachaResultStep;

    private Animator m_Anim;

    // ---
    public enum DetailMode
    {
        Normal,
    }

    public enum GachaResultStep
    {
        InitDetail,                 // リザルト画面表示
        InitList,                   // リザルト画面表示
        ResultSetting,              // ガチャ演出再生
        ResultListShow,             // リザルトカード出現
        ResultWait,                 // 処理待ち
        CardList,                   // リストのタップ待ち
        CardListDetail,             // 詳細へ移行
        ResultCardUp,               // カードアップを表示するように
        AgainGacha,                 // リザルト
        ResultNone,                 // リザルトカード無し
        ResultCombineCheck,         // 自動合体チェック
        ResultCombineWait,          // 自動合体リクエスト
	    ResultCombineWait2,         // 自動合体リクエスト
        ResultCombine,              // 強化演出
        ResultCombineEnd,           // 強化終了
        WaitGetInventoryList,		// 強化演出
    }

    public enum ViewMode
    {
        CardList,                   // カードリスト(一括)
        NormalCardDetail,           // カードリスト（詳細)
    }

    public class ResultData
    {
        public MstMonster mstMonster;
        public bool newFlag;
        public int inventoryId;
    }

    /// <summary>A bonus ("omake") given with the draw: what kind (category) and which item.</summary>
    public class ExtraResultData
    {
        public int category { get; set; }
        public int itemId { get; set; }
    }

    /// <summary>The next bonus, given after need_cnt more draws.</summary>
    public class ExtraResultInfoData
    {
        public int category { get; set; }
        public int itemId { get; set; }
        public int need_cnt { get; set; }
    }

    private class AutoCombineData
    {
        /// <summary>
        /// Both values are `trn.userInventoryId` (individual owned monsters), not the master
        /// `inventoryId`.
        /// </summary>
        public int base_Idx { get; set; }
        public int material_Idx { get; set; }
    }

    // ==================  アクセサ  ================

    // ================  メソッド  =================
    protected bool IsReadyResultPrefab
    {
        // Unity's object-to-bool conversion is false for null or destroyed objects, so all eight
        // strengthening prefabs must be attached; `prefabResultList` and `prefabCard` are not part
        // of this check.
        get
        {
            return prefabRebirth && prefabStrengtheningResult &&
            prefabLevelUpMessage && prefabGreatMessage && prefabSuccessMessage &&
            prefabSkillName && prefabLevelUpObject && prefabSkillUpObject;
        }
    }

    /// <summary>
    /// Each attach handler only stores the telegram's `gameObject`; `InitResultList` instantiates
    /// the stored prefabs later.
    /// </summary>
    protected void Attach_ResultListPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabResultList = arg.gameObject;
    }

    protected void Attach_CardPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabCard = arg.gameObject;
    }

    protected void Attach_CardDetailPrefab(VALVORIASendMessageTelegram arg)
    {
    }

    protected void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg)
    {
    }

    private void Attatch_StrengtheningResultPrefab( VALVORIASendMessageTelegram arg )
    {
        prefabStrengtheningResult = arg.gameObject;
    }

    private void Attatch_LevelUpMessagePrefab( VALVORIASendMessageTelegram arg )
    {
        prefabLevelUpMessage = arg.gameObject;
    }

    private void Attatch_GreatMessagePrefab( VALVORIASendMessageTelegram arg )
    {
        prefabGreatMessage = arg.gameObject;
    }

    private void Attatch_SuccessMessagePrefab( VALVORIASendMessageTelegram arg )
    {
        prefabSuccessMessage = arg.gameObject;
    }

    private void Attach_StrengtheningRebirthPrefab( VALVORIASendMessageTelegram arg )
    {
        prefabRebirth = arg.gameObject;
    }

    private void Attach_SkillnamePrefab( VALVORIASendMessageTelegram arg )
    {
        prefabSkillName = arg.gameObject;
    }

    private void Attach_LevelUpPrefab( VALVORIASendMessageTelegram arg )
    {
        prefabLevelUpObject = arg.gameObject;
    }

    private void Attach_SkillUpPrefab( VALVORIASendMessageTelegram arg )
    {
        prefabSkillUpObject = arg.gameObject;
    }

    /// <summary>
    /// Shared finish callback for the single-card state, the list tween and the new-card state; its
    /// effect depends on the current step, and in any other step it does nothing.
    /// </summary>
    private void OnDetailBack()
    {
        switch (gachaResultStep)
        {
			case GachaResultStep.ResultCardUp :
				gachaResultStep = GachaResultStep.ResultCombineCheck;
				break;
            case GachaResultStep.CardListDetail:
                NGUITools.SetActive(gachaResultList.gameObject, true);
                gachaResultStep = GachaResultStep.CardList;
                break;
            case GachaResultStep.ResultWait:
                // Moving on to the next index and back to `ResultListShow` makes the next frame
                // tween the following card.
                ++newDetailIndex;
                gachaResultStep = GachaResultStep.ResultListShow;
                break;
        }
    }

    /// <summary>
    /// OK on the bonus window closes it.
    /// </summary>
    private void OnOmakeOk()
    {
        // Looks on this object and its children; nothing happens if no `GachaResultOmake` is
        // present.
        GachaResultOmake omake = GetComponentInChildren<GachaResultOmake>();
        if (omake != null)
        {
            omake.SetVisible(false);
        }
    }

    /// <summary>
    /// Back and OK react only in `CardList` and both lead to the combine check; they differ only in
    /// the sound played.
    /// </summary>
    private void OnListBack()
    {
        switch (gachaResultStep)
        {
            case GachaResultStep.CardList:
                SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
                gachaResultStep = GachaResultStep.ResultCombineCheck;
                break;
        }
    }
    private void OnListOk()
    {
        switch (gachaResultStep)
        {
            case GachaResultStep.CardList:
                SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                gachaResultStep = GachaResultStep.ResultCombineCheck;
                break;
        }
    }

    /// <summary>
    /// Safe to call every frame: it returns once the list exists, and it builds nothing until every
    /// strengthening prefab is attached, so the `InitList` step keeps retrying.
    /// </summary>
    private void InitResultList()
    {
        if (gachaResultList)
        {
            return;
        }

        if (!IsReadyResultPrefab)
        {
            return;
        }


        GameObject gameObject = null;
        // ResultListManager 生成
        gameObject = Instantiate(prefabResultList) as GameObject;
        gachaResultList = gameObject.AddComponent<GachaResultList>();
        UIControllBase.SetParent(gachaResultList.gameObject, this.gameObject);

        // 強化結果
        {
            gameObject = Instantiate(prefabStrengtheningResult) as GameObject;
            UIControllBase.SetParent(gameObject, transform);
            strengtheningResult = gameObject.AddComponent<MonsterStrengtheningResult>();
            strengtheningResult.SetView(false);
            // The plain receiver is cleared and this object is registered as the gacha receiver
            // instead.
            strengtheningResult.SetReceiver(null);
            strengtheningResult.SetReceiverGacha(this);
            strengtheningResult.CreateMessageObject(prefabLevelUpMessage, prefabGreatMessage, prefabSuccessMessage, prefabRebirth,
                                                    prefabSkillName, prefabLevelUpObject, prefabSkillUpObject);
        }
    }

    /// <summary>
    /// Rebuilds `resultList` from `gachaMainResult.gachaResult`, skipping null entries; each master
    /// record is looked up with `inventoryId` as a string key, and the key must be present or the
    /// dictionary indexer throws.
    /// </summary>
    private void ResultListSetting()
    {
        resultList.Clear();

        Dictionary<string, MstMonster> mstCache = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();

        foreach (var v in gachaMainResult.gachaResult)
        {
            if (v != null)
            {
                ResultData result = new ResultData();
                result.inventoryId = v.inventoryId;
                result.newFlag = v.newFlag;
                result.mstMonster = mstCache[result.inventoryId.ToString()];
                resultList.Add(result);
            }
        }
    }

    private void ResultSetting()
    {
        // The snapshot must come before the `MonsterManager.Reload` that `updateControll` runs
        // right after this method, so that the drawn monsters are what `checkCombineMonsterJoin`
        // sees as new.
        IEnumerable<MonsterJoin> monsterjoin = MonsterManager.JoinOfHaving().Where(c => c.trn != null);
        base_mj.Clear();
        foreach (var c in monsterjoin)
        {
            base_mj.Add(c);
        }

        // One result uses the single get-card state and `ResultCardUp`; more than one builds the
        // list. With zero results no branch runs and the step stays `ResultSetting`.
        if (resultList.Count == 1)
        {
            // ひとり演出
            System.Action onFinish = () =>
                {
                    // In `ResultCardUp`, `OnDetailBack` moves straight to `ResultCombineCheck`,
                    // skipping the list.
                    OnDetailBack();
                };

            BackGroundFrame.additive_state = new LLState_GetCard(resultList[0].mstMonster, resultList[0].newFlag, onFinish);
            
            gachaResultStep = GachaResultStep.ResultCardUp;
        }
        else if (1 < resultList.Count)
        {
            NGUITools.SetActive(gachaResultList.gameObject, true);
            gachaResultList.CreateList(resultList, prefabCard);
            gachaResultStep = GachaResultStep.ResultListShow;
        }
    }

    /// <summary>
    /// Invoked by name through `BeginAlphaTween` for cards flagged new. It hides the list while the
    /// get-card state shows `resultList[newDetailIndex]`, and on finish advances via `OnDetailBack`
    /// before showing the list again.
    /// </summary>
    private void CreateNewCardLLState()
    {
        System.Action onFinish = () =>
            {
                OnDetailBack();
                NGUITools.SetActive(gachaResultList.gameObject, true);
            };

        BackGroundFrame.additive_state = new LLState_GetCard(resultList[newDetailIndex].mstMonster, resultList[newDetailIndex].newFlag, onFinish);
        NGUITools.SetActive(gachaResultList.gameObject, false);
    }

    /// <summary>
    /// Resolves the lobby state holding the draw results. If it is absent, the method returns
    /// early, leaving `resultList` and the other data unset.
    /// </summary>
    protected override void awakeControll()
    {
        lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_GachaResult>();
        if (lobbyclass == null)
        {
            Debug.Log("lobbyclass is not exist");
            return;
        }
        gachaMainResult = lobbyclass.Setting;
        newDetailIndex = 0;
        resultList = new List<ResultData>();

        gachaResultStep = GachaResultStep.InitDetail;

        gameObject.AddComponent<APEvent_Lobby_GachaResult>();

        m_Anim = gameObject.GetComponent<Animator>();
        if(m_Anim != null)
        {
            // Kept disabled until the `InitList` step has built the list, so the intro waits for
            // resources.
            m_Anim.enabled = false;
        }

        ResultListSetting();
        rareIndex = 0;
        // Example: rarities 3, 5 and 4 give `rareIndex` 5.
        for(int i = 0;i< resultList.Count;i++)
        {
            if(rareIndex < resultList[i].mstMonster.chara_rare)
            {
                rareIndex = resultList[i].mstMonster.chara_rare;
            }
        }

        Debug.Log("gacha rare is {0}", rareIndex);

        Transform yuryoBg;
        if(GameObject.Find(APEvent_Lobby_Gasha.ProductionName)!=null)
        {
            GachaProductionInfo productionInfo = GameObject.Find(APEvent_Lobby_Gasha.ProductionName).GetComponent<GachaProductionInfo>();
            // テンコ・プチャだったら
            if(productionInfo.m_GroupID == 0)
            {
                yuryoBg = transform.FindChild("All_Container/BG/Class/Yuryou_BG");
                if(yuryoBg)
                {
                    yuryoBg.gameObject.SetActive(true);
                }
            }
        }
        Transform sensei;
        sensei = transform.FindChild("All_Container/Chara/sensei1");
        if(sensei)
        {
            Transform foreign = sensei.FindChild("tentacle3/foregin");
            if(foreign)
            {
                // Shown only for a top rarity of 4 or more; a best card of rarity 3 hides it.
                foreign.GetComponent<UISprite>().enabled = rareIndex >= 4;
            }
            List<GameObject> medalList = new List<GameObject>();
            Transform medalContainer = sensei.Find("medal_container");
            if(medalContainer)
            {
                // Collects `medal1` to `medal10` in order, skipping names that are missing.
                for(int i = 0 ;i<10 ;i++)
                {
                    Transform medal = medalContainer.Find(string.Format("medal{0}",i+1));
                    
                    if(medal)
                    {
                        medalList.Add(medal.gameObject);
                        
                    }
                }

                // Activates one medal per result, but only medals that have a "medal" child; a
                // medal without one is skipped without counting. Example: 3 results with all
                // children present light `medal1` to `medal3`.
                int medalCnt = 0;
                foreach(GameObject mdal in medalList)
                {
                    if(medalCnt >= resultList.Count)
                    {
                        break;
                    }
                    Transform child = mdal.transform.Find("medal");
                        if(child)
                        {
                            mdal.SetActive(true);
                            medalCnt++;
                        }

                }
            }
        }
    }

    /// <summary>
    /// Hides the profile and footer for the whole screen; `ResultCombineEnd` shows them again.
    /// </summary>
    protected override void startControll()
    {
        // ParameterUserProfile、LobbyFooterController非表示必要
        ParameterUserProfile.SetVisibilty(false);
        LobbyFooterController.SetVisibilty(false);


        OneTimeMaskManager.OutMask(typeof(LLState_Lobby_GachaResult));
    }

    /// <summary>
    /// Each frame runs the current step, then consumes the back-key flag.
    /// </summary>
    protected override void updateControll()
    {
        switch (gachaResultStep)
        {
            case GachaResultStep.InitDetail:
                 // Waits until the production object exists, reads its group ID, then destroys the
                 // object.
                 if(GameObject.Find(APEvent_Lobby_Gasha.ProductionName) == null)
                {
                    // プロダクション演出移行待ち
                    return;
                }
                GachaProductionInfo productionInfo = GameObject.Find(APEvent_Lobby_Gasha.ProductionName).GetComponent<GachaProductionInfo>();
                Destroy (GameObject.Find(APEvent_Lobby_Gasha.ProductionName));
                if (m_Anim!=null)
                {
                    m_Anim.SetInteger("rare",rareIndex);
                }

                // The page number is set from the production group ID read above.
                APEvent_Lobby_Gasha.SetPageNo(productionInfo.m_GroupID);

                SystemBase<AudioManager2>.Instance.ReqBGM( "bgm_battle_07", false );
                SystemBase<AudioManager2>.Instance.ReqSE( "se_gasya_start" );
                gachaResultStep = GachaResultStep.InitList;
                break;
            case GachaResultStep.InitList:
                // Retries each frame until `InitResultList` succeeds; only then does the intro
                // animation start and the step advance.
                if(prefabResultList)
                {
                    InitResultList();
                }
                if (gachaResultList)
                {
                    NGUITools.SetActive(gachaResultList.gameObject, false);

                    // リソースの読み込みを待って演出開始
                    if (m_Anim != null)
                    {
                        m_Anim.enabled = true;
                        m_Anim.Play("Base Layer.01");
                    }
                    gachaResultStep = GachaResultStep.ResultSetting;
                }
                break;
            // A mouse click sets the Animator "skip" flag. The step waits until the Animator
            // reaches `Base Layer.END`; without an Animator it proceeds at once.
            case GachaResultStep.ResultSetting:
                if (m_Anim != null)
                {
                    var state = m_Anim.GetCurrentAnimatorStateInfo(0);

                    if( Input.GetMouseButtonDown(0) )
                    {
                        m_Anim.SetBool("skip", true);
                    }

                    if (!state.IsName("Base Layer.END"))
                    {
                        break;
                    }
                }
			    // `ResultSetting` takes the owned-monster snapshot, so it must run before the
			    // reload.
			    ResultSetting();
			    MonsterManager.Reload();
			    // 演出終了時にfresh再生する
			    SystemBase<AudioManager2>.Instance.ReqBGM( "bgm_battle_06", true );
                break;
            case GachaResultStep.ResultListShow:
                // Reveal loop. Each card is tweened, and the step waits in `ResultWait` until
                // `OnDetailBack` advances `newDetailIndex`. Example: new flags [false, true,
                // false] go 0 via `OnDetailBack`, 1 via the get-card state, then 2. Index 3 then
                // reaches `CardList`.
                if (gachaResultList.CreateListFinish)
                {
                    if (newDetailIndex < resultList.Count)
                    {
                        if (resultList[newDetailIndex].newFlag)
                        {
                            gachaResultList.BeginAlphaTween(gameObject, "CreateNewCardLLState", newDetailIndex);
                            gachaResultStep = GachaResultStep.ResultWait;
                        }
                        else
                        {
                            gachaResultList.BeginAlphaTween(gameObject, "OnDetailBack", newDetailIndex);
                            gachaResultStep = GachaResultStep.ResultWait;
                        }                        
                    }
                    else
                    {
                        gachaResultStep = GachaResultStep.CardList;
                    }
                }
                break;

			// While data is still loading the check returns false and the step retries next frame.
			// When no pairs were found, `requestCombine` fails and the screen ends. On success the
			// combine layout under the lottery drama object is activated.
			case GachaResultStep.ResultCombineCheck :
				if (checkCombineMonsterJoin()) {
					if ( requestCombine() ) {
						gachaResultStep = GachaResultStep.ResultCombineWait;
						GameObject LotteryDrama = GameObject.Find("UI_layout_lottery_drama");
						Transform LotteryCombT = LotteryDrama.transform.Find("UI_layout_strengthening_card(Clone)/UI_layout_combine(Clone)");
						GameObject LotteryComb = LotteryCombT.gameObject;
                        LotteryComb.SetActive(true);
					}
					else {
						gachaResultStep = GachaResultStep.ResultCombineEnd;
					}
				}
				break;

			// Reached from `GoToNextCombine`: it sends the next base's batch, or ends when no
			// pairs remain.
			case GachaResultStep.ResultCombine :
				if ( requestCombine() ) {
					gachaResultStep = GachaResultStep.ResultCombineWait;
				}
				else {
					gachaResultStep = GachaResultStep.ResultCombineEnd;
				}
				break;

			// Restores the profile and footer and sends `Event_Result_Back` to this object; the
			// step is not changed here.
			case GachaResultStep.ResultCombineEnd :
				ParameterUserProfile.SetVisibilty ( true );
				LobbyFooterController.SetVisibilty( true );
				SendMessage("Event_Result_Back");
				break;

			// Waits for monster data and the `trn` JSON to finish loading before showing the
			// combine result. It then parks in `ResultCombineWait2` until `GoToNextCombine` is
			// called.
			case GachaResultStep.WaitGetInventoryList :
				if ( MonsterManager.isProgressFinish() && ILoadJsonUserDefault<JsonData_TrnMonster>.GetInstance().isLoaded() ) {
					strengtheningResult.SetResultParam( resultCombineInventory );
					strengtheningResult.SetView( true );
                    gachaResultStep = GachaResultStep.ResultCombineWait2;
				}
				break;
        }
		// The flag is cleared every frame; it only has an effect in `CardList`.
		if (lobbyclass.onBackKey)
        {
            lobbyclass.onBackKey = false;
            switch (gachaResultStep)
            {
                case GachaResultStep.CardList:
                    // リストの場合は帰らない
                    gachaResultStep = GachaResultStep.ResultCombineCheck;
                    break;
            }
        }
    }

    protected override void destroyControll()
    {
    }

	/// <summary>
	/// Returns false while monster data is loading; otherwise it rebuilds `combine` (possibly
	/// empty) and returns true. New monsters are the current owned list minus `base_mj`. Each new
	/// normal card pairs with the first old copy of the same `inventoryId`; without one, it pairs
	/// with the first new copy other than itself. Example: new ids 7 and 8 of the same kind and no
	/// old copy: 7 finds itself and is skipped, 8 pairs as (7, 8).
	/// </summary>
	bool checkCombineMonsterJoin () {
		if ( !MonsterManager.isProgressFinish() ||
		     !ILoadJsonUserDefault<JsonData_TrnMonster>.GetInstance().isLoaded() ) {
			return false;
		}
	
		// 合成するキャラのリストを作る
		combine.Clear();
		List<MonsterJoin> mj = new List<MonsterJoin>();
		IEnumerable<MonsterJoin> monsterjoin = MonsterManager.JoinOfHaving().Where(c => c.trn != null);
		mj.Clear();
		foreach (var c in monsterjoin) {
			mj.Add(c);
		}
		// 合成結果リストから、母艦と素材が一致するものを削除する
		for (int j=0; j<base_mj.Count; j++) {
			// Matching is by `userInventoryId`, so an old monster is removed even if its other
			// data changed after the reload.
			mj.RemoveAll ( c => c.trn.userInventoryId == base_mj.ElementAt( j ).trn.userInventoryId );
		}
		for (int i=0; i<mj.Count; i++) {
			int insertIndex = mj.ElementAt( i ).trn.inventoryId;
			int materialIndex = mj.ElementAt( i ).trn.userInventoryId;
			MstMonster mst = MonsterManager.getMonster( insertIndex.ToString() );
			// マテリアルかどうかチェック(カードタイプ相違)
			if ( !UtilityGame.IsCardTypeNormal( mst.card_type ) ) {
				continue;
			}
			int pivot;
			// 母艦リストから探す
			pivot = base_mj.FindIndex ( c => FilterCombine( c, insertIndex ) );
			if ( pivot >= 0 ) {
				AutoCombineData iac = new AutoCombineData();
				iac.base_Idx = base_mj.ElementAt( pivot ).trn.userInventoryId;
				// 限界突破していたらスキップ
				int maxlevel = ChrDefine.limitTable[base_mj.ElementAt( pivot ).trn.limitbreakCount];
				if ( base_mj.ElementAt( pivot ).trn.level == maxlevel &&
				     (int.Parse(base_mj.ElementAt( pivot ).trn.skillLevel) == ChrDefine.MAXSKILLLEVEL ||
				    base_mj.ElementAt( pivot ).mst.chara_sp_s_id == "so_skill_none")) {
					continue;
				}
				iac.material_Idx = materialIndex;
				combine.Add( iac );
			}
			else {
				// リストの後ろの方から探す(マテリアルが入っているかも)
				pivot = mj.FindIndex ( c => FilterCombine( c, insertIndex ) );
				if ( pivot >= 0 &&
				     mj.ElementAt( pivot ).trn.userInventoryId != materialIndex) {
						AutoCombineData iac = new AutoCombineData();
						iac.base_Idx = mj.ElementAt( pivot ).trn.userInventoryId;
						iac.material_Idx = materialIndex;
						combine.Add( iac );
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Monsters without `trn` never match.
	/// </summary>
	bool FilterCombine ( MonsterJoin mj, int inventoryId ) {
		if ( mj.trn == null ) {
			return false;
		}
		else {
			return mj.trn.inventoryId == inventoryId;
		}
	}

	/// <summary>
	/// Returns false when no pairs remain. Otherwise it replaces any earlier
	/// `LoadJsons_CombineInventory` component, takes the first pair's base, and moves every pair
	/// with that base into `material_ids`. Example: [(7,8), (5,9), (7,10)] gives base 7 with
	/// materials [8, 10] and leaves [(5,9)] for a later round.
	/// </summary>
	bool requestCombine () {
		if ( !combine.Any() ) {
			return false;
		}

		if ( AutoCombineInventory != null ) {
			Destroy ( AutoCombineInventory );
		}
		AutoCombineInventory = gameObject.AddComponent<LoadJsons_CombineInventory>();

        AutoCombineInventory.onFinish = OnCombineInventoryResult;
		AutoCombineInventory.base_id = combine.ElementAt( 0 ).base_Idx;
		AutoCombineInventory.type = 1;
		AutoCombineInventory.material_ids.Clear();

        Debug.Log("base_Idx {0}", combine.ElementAt(0).base_Idx);
		// Ends when no remaining pair uses this base, even if other pairs are still left.
		while ( combine.Any() ) {
			AutoCombineData iac = combine.Find( obj => obj.base_Idx == AutoCombineInventory.base_id );
			if ( iac == null ) {
				break;
			}
			Debug.Log("add material {0}", iac.material_Idx);
			AutoCombineInventory.material_ids.Add( iac.material_Idx );
			combine.Remove( iac );
		}
		return true;
	}

	/// <summary>
	/// Completion callback for the combine request. It keeps the result for `WaitGetInventoryList`
	/// and reloads monster data, which that step waits on.
	/// </summary>
	void OnCombineInventoryResult ( CombineInventoryResult result ) {
		resultCombineInventory = result;
        MonsterManager.Reload();
		gachaResultStep = GachaResultStep.WaitGetInventoryList;
	}

    /// <summary>
    /// Hides the current result and returns to `ResultCombine` so the remaining pairs are
    /// requested.
    /// </summary>
    void GoToNextCombine()
    {
        strengtheningResult.SetView(false);
        gachaResultStep = GachaResultStep.ResultCombine;
    }
}
