/*
 * Runs the quest result screen as a state machine that advances once per frame: Update switches on
 * mStep, and each step either polls a condition or calls a helper that sets the next step. The
 * result JSON is read in InitParam. Then come prefab setup and boss-atlas loading, the coin and
 * exp count-ups, and one item box opened per drop, with an optional auto-combine request or
 * new-card screen. After that come the Page2 play-rank score count, the repeat-bonus and friend
 * dialogs, and the share page, ending at END. Taps go through OnClick, which skips or advances the
 * current step. Prefabs arrive through the Attach_ message handlers, and the combine request
 * reports back through OnCombineInventoryResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using LitJson;

/// <summary>
/// Keeps a static reference to itself for getInstance, and keeps all per-result state in fields
/// that the step methods share, so the order of steps decides which fields are valid at any point.
/// </summary>
public class QuestResultDialogController : UIControllBase
{
	/// <summary>
	/// Update has no case for AUTOSYNTHESIS_WAIT2 or TUTORIAL, so once the flow enters either of
	/// them it stays there until Step() or another method sets mStep.
	/// </summary>
	public enum eStep
	{
		INIT = 0,
		LOADSTART,
		LOADWAIT,
		LOADBOSSATLAS,
		LOADBOSSATLASWAIT,
		INITPARAM,
		SETPARAM,
		COIN,
		EXP,
		TREASURE,
		EVALUATION,
		CHAPTER_CLEAR,
		FRIEND,
		END,
		ERROR,

		AUTOSYNTHESIS_STANDBY,
		AUTOSYNTHESIS,
		AUTOSYNTHESIS_WAIT,
		AUTOSYNTHESIS_WAIT2,

		ITEMBOX_OPENSTANDBY,
		ITEMBOX_OPEN,

		GETNEWTRESURE_EFFECTSTANDBY,
		GETNEWTRESURE_EFFECT,

		GETNEWCHARACTER_APPEAR,
		GETNEWCHARACTER_STATUS,

		TUTORIAL_SETUP,
		TUTORIAL,

		PLAYRANK,
		PLAYRANK_UPDATE,
		PLAYRANK_APPEAR,
		PLAYRANK_GETITEM,
		CHECKREPEATBONUS,
		REPEATBONUS,
		TWITTER,
		TWITTER_DIALOG,
	}

	/// <summary>
	/// Reward kind of one play-rank row. SetupRankItemKind maps the JSON reward category into it,
	/// and PageUpdate picks the icon and the label text from it.
	/// </summary>
	private enum RankItem
	{
		OTHER = 0,
		JEM,
		COIN,
		FRIEND,
		KORO,
	}

	// 外部から設定を受け取る
	public QuestEndResult mResult;

	// 終了ステップ
	private eStep mStep = eStep.INITPARAM;

	/// <summary>
	/// Set in Awake, so getInstance returns the most recently awakened controller; InitParam and
	/// END also use it to activate or deactivate the dialog object.
	/// </summary>
	private static QuestResultDialogController mInstance;

	/// <summary>
	/// Root of every path lookup in Awake, InitGetItemData and SetActiveUI; Awake sets it to this
	/// object's own transform.
	/// </summary>
	private Transform mMainWindow;
	private UILabel mQuestNameLabel;
	private UILabel mGetCoinLabel;
	private UILabel mGetExpLabel;
	private UILabel mNextLevelExpLabel;
	private UISlider mExpGaugeSlider;
	private GameObject mLevelUpUI;

	// リザルトで獲得したアイテムリスト
	// x, yの並びで表示
	private GameObject mOrgItem;
	/// <summary>
	/// Card clones made by InitGetItemData, one per drop and index-aligned with
	/// mResult.commonDropList, named Item_00, Item_01 and so on under the grid.
	/// </summary>
	private List<GameObject> mGetItemList = new List<GameObject>();
	/// <summary>
	/// Box clones made by SetupItemBox, index-aligned with the drop list and with mGetItemList; the
	/// box at an index sits over the card with the same index until UpdateItemboxOpen deactivates
	/// it.
	/// </summary>
	private List<GameObject> mGetItemBoxList = new List<GameObject>();
	private UILabel mAttackEvaluation;
	private UILabel mDefenceEvaluation;
	private UILabel mTurnEvaluation;
	private UILabel mTotalEvaluation;

	// ツイッター
	private GameObject mTwitterReward;
	/// <summary>
	/// Reward count label on the share area; Awake writes a fixed count into it.
	/// </summary>
	private UILabel mTwitterRewardNum;

	/// <summary>
	/// Created by SetUpTwitter; the INIT step keeps calling SetUpTwitter while this is still null.
	/// </summary>
	private TwitterDialogController twitterDialog;
	private GameObject mTwitterWindow;

	// 自動合成演出
	private MonsterStrengtheningResultQR strengtheningResult;
	
	private GameObject mUILayoutStrengtheningCard;
	private GameObject mUILayoutStrengtheningLevelup;
	private GameObject mUILayoutCombineLevelup;
	private GameObject mUILayoutCombineSkillName;
	private GameObject mUILayoutCombineSkillup;
	private GameObject mUILayoutStrengtheningGreat;
	private GameObject mUILayoutStrengtheningSuccess;
	private GameObject mUILayoutStrengtheningRebirth;

	/// <summary>
	/// Delivered by Attach_ItemBoxPrefab; SetupItemBox does nothing until it is set.
	/// </summary>
	private GameObject mItemBoxPrefab;
	/// <summary>
	/// Temporary template cloned from the prefab; SetupItemBox clones it once per drop and then
	/// destroys it.
	/// </summary>
	private GameObject mItemBoxObj;

	/// <summary>
	/// Set by the three setup methods and cleared by InitParam; IsSetUpObjAllFinish needs all three
	/// before INIT moves on to loading the boss atlas.
	/// </summary>
	private bool mbAutomatedSynthesisSetup;
	private bool mbTwitterSetup;
	private bool mbItemBoxSetup;

	/// <summary>
	/// Uses UnityEngine.Object's bool conversion, so a prefab that was never attached, or has been
	/// destroyed, counts as missing; all eight must arrive through the Attach_ handlers before
	/// SetUpAutomatedSynthesis does anything.
	/// </summary>
	protected bool IsReadyStrengtheningObj
	{	
		get
		{
			return mUILayoutStrengtheningCard &&
					mUILayoutStrengtheningLevelup &&
					mUILayoutStrengtheningGreat &&
					mUILayoutStrengtheningRebirth &&
					mUILayoutStrengtheningSuccess &&
					mUILayoutCombineSkillName &&
					mUILayoutCombineLevelup &&
					mUILayoutCombineSkillup;
		}
	}

	protected bool IsReadyTwitterObj
	{
		get
		{
			return mTwitterWindow != null;
		}
	}

	protected bool IsReadyItemBoxObj
	{
		get
		{	
			return mItemBoxPrefab != null;
		}
	}

	/// <summary>
	/// True once the automated-synthesis, share-window and item-box setups have each set their
	/// flag.
	/// </summary>
	protected bool IsSetUpObjAllFinish
	{
		get
		{
			bool bIsFinish = true;
			return mbAutomatedSynthesisSetup == true &&
			       mbTwitterSetup == true &&
			       mbItemBoxSetup == bIsFinish;
		}
	}

	// コイン
	private int mGetCoin;
	/// <summary>
	/// Count-up progress from 0 to 1. UpdateCoin adds Time.deltaTime to it each frame, so the count
	/// takes about one second, and OnClick jumps it straight to 1.
	/// </summary>
	private float mCoinCount;
	/// <summary>
	/// Makes the coin loop sound start once rather than every frame.
	/// </summary>
	private bool mIsCoinSE = false;

	// 経験値
	private int mGetExp;
	/// <summary>
	/// Value CalcUserTotalExp gives for the level on screen; subtracting it from the profile exp
	/// yields mHaveNextLevelExp.
	/// </summary>
	private int mTotalLevelExp;
	/// <summary>
	/// Exp span of the level on screen, from CalcUserNextExp; both the gauge ratio and the
	/// remaining-exp label divide or subtract against it.
	/// </summary>
	private int mNextLevelExp;
	/// <summary>
	/// Exp already held inside the level on screen; UpdateExp resets it to 0 each time the gauge
	/// fills.
	/// </summary>
	private int mHaveNextLevelExp;
	/// <summary>
	/// Level shown on screen; UpdateExp raises it by one each time the gauge fills, so it can pass
	/// through several levels in one result.
	/// </summary>
	private int mLevelBefore;
	private bool mIsLevelUp;
	/// <summary>
	/// Set only when the result reports a level-up; OnClick uses it to jump the display to the
	/// final level.
	/// </summary>
	private int mLevelAfter;
	private float mExpCount;
	/// <summary>
	/// Exp left over after filling the current gauge; it becomes mGetExp for the next level's pass.
	/// </summary>
	private int mCarryOverExp;
	private bool mIsExpSE;
	/// <summary>
	/// Set when the exp animation has finished without a level-up dialog still pending; the EXP
	/// step then moves to TREASURE.
	/// </summary>
	private bool mIsLevelUpEnd;

	/// <summary>
	/// Lets other components set the step directly, which is how the flow leaves steps that Update
	/// has no case for.
	/// </summary>
	public void Step(eStep step)
	{
		mStep = step;
	}

	private GameObject mUILayoutGetCard;

	private bool mIsEnd = false;

	private GameObject mTwitterButton;

	/// <summary>
	/// Kept as a reference because UpdateGetTresureEffect deactivates it, and GameObject.Find
	/// cannot find inactive objects; GotoBackFromNewGetCard reactivates it through this field.
	/// </summary>
	private GameObject result_paper;

	// リザルト終了後、ロビーに戻ったかどうか
	private bool mIsCallLevelUpDialog = false;

	// 今回のクエストでクリアしたか
	private bool mIsChapterClear = false;

	// フレンドかどうか
	private bool mIsMyFriend;

	// スコア
	private int mAttackResult;
	/// <summary>
	/// Each ...Now field is the value on display during the score count-up, climbing toward the
	/// matching target field (for example mAttackResultNow toward mAttackResult).
	/// </summary>
	private int mAttackResultNow;
	private int mDefenceResult;
	private int mDefenceResultNow;
	private int mTurnResult;
	private int mTurnResultNow;
	private int mTotalResult;
	private int mTotalResultNow;

	/// <summary>
	/// Index of the drop whose box is being opened; HideItemBox and AppearItemBox only touch boxes
	/// from this index upward, which are the ones not yet opened.
	/// </summary>
	private int mgetTresureCounter;
	/// <summary>
	/// Shared time stamp for the steps that wait (1 s in EVALUATION and AUTOSYNTHESIS_WAIT, 0.24 s
	/// in ITEMBOX_OPEN); each waiting step resets it when it is entered.
	/// </summary>
	private float mStartTime;
	/// <summary>
	/// True after the level-up clip has been started; while it is set, UpdateExp and OnClick skip
	/// replaying the default state, so the level-up clip is not cut off.
	/// </summary>
	private bool mlevelupstandby;
	/// <summary>
	/// Stamped at the end of SetUpParam; OnClick ignores taps that come within 0.5 s of it.
	/// </summary>
	private float mfirsttime;
	private LoadJsons_GetPlayRankData loadJsons_GetPlayRankData;
	private bool mFlgInit;
	private TouchPhase touch;

	/// <summary>
	/// Snapshot of owned monsters, taken by ResultSetting before MonsterManager.Reload, so that
	/// checkCombineMonsterJoin can tell cards owned before the quest from cards just gained.
	/// </summary>
	private List<MonsterJoin> base_mj = new List<MonsterJoin>();
	/// <summary>
	/// Base and material pairs found by checkCombineMonsterJoin; UpdateGetTresureEffectStandby
	/// drains it into the combine request.
	/// </summary>
	private List<AutoCombineData> combine = new List<AutoCombineData>();

	/// <summary>
	/// Index order shared with the five rank arrays: index 0 gets the rank_S sprite and index 4
	/// gets rank_D.
	/// </summary>
	private string[] rankspritename = new string[]{"rank_S", "rank_A", "rank_B", "rank_C", "rank_D"};

	public static QuestResultDialogController getInstance()
	{
		return mInstance;
	}

	/// <summary>
	/// Each Attatch_ and Attach_ handler stores the prefab carried by a telegram into a field; the
	/// IsReady... properties and the INIT step wait on these fields.
	/// </summary>
	private void Attatch_StrengtheningResultPrefab(VALVORIASendMessageTelegram arg)
	{
		mUILayoutStrengtheningCard = arg.gameObject;
	}

	private void Attatch_LevelUpMessagePrefab(VALVORIASendMessageTelegram arg)
	{
		mUILayoutStrengtheningLevelup = arg.gameObject;
	}

	private void Attatch_GreatMessagePrefab(VALVORIASendMessageTelegram arg)
	{
		mUILayoutStrengtheningGreat = arg.gameObject;
	}

	private void Attatch_SuccessMessagePrefab(VALVORIASendMessageTelegram arg)
	{
		mUILayoutStrengtheningSuccess = arg.gameObject;
	}

	private void Attach_StrengtheningRebirthPrefab(VALVORIASendMessageTelegram arg)
	{
		mUILayoutStrengtheningRebirth = arg.gameObject;
	}

	private void Attach_SkillnamePrefab(VALVORIASendMessageTelegram arg)
	{
		mUILayoutCombineSkillName = arg.gameObject;
	}

	private void Attach_LevelUpPrefab(VALVORIASendMessageTelegram arg)
	{
		mUILayoutCombineLevelup = arg.gameObject;
	}

	private void Attach_SkillUpPrefab(VALVORIASendMessageTelegram arg)
	{
		mUILayoutCombineSkillup = arg.gameObject;
	}

	/// <summary>
	/// Fills the field that IsReadyTwitterObj checks before SetUpTwitter clones it.
	/// </summary>
	private void Attach_TwitterWindowPrefab(VALVORIASendMessageTelegram arg)
	{
		mTwitterWindow = arg.gameObject;
	}

	/// <summary>
	/// Fills the field that IsReadyItemBoxObj checks before SetupItemBox runs.
	/// </summary>
	private void Attach_ItemBoxPrefab(VALVORIASendMessageTelegram arg)
	{
		mItemBoxPrefab = arg.gameObject;
	}

	/// <summary>
	/// Caches the labels, gauge and level-up object by path under this object. Each check returns
	/// at the first lookup that gives null, which leaves every later field unset and skips the
	/// share-area setup.
	/// </summary>
	private void Awake()
	{
		mInstance = this;

		// ウィンドウを探す
		mMainWindow = mInstance.gameObject.transform;

		// クエスト名のラベル
		mQuestNameLabel = mMainWindow.Find("Page1/Label_stage").GetComponent<UILabel>();
		if (mQuestNameLabel == null)
		{
			return;
		}

		// 獲得コインのラベル
		mGetCoinLabel = mMainWindow.Find("Page1/coin_base/num_coin").GetComponent<UILabel>();
		if (mGetCoinLabel == null)
		{
			return;
		}

		// 獲得経験値のラベル
		mGetExpLabel = mMainWindow.Find("Page1/exp_base/num_exp").GetComponent<UILabel>();
		if (mGetExpLabel == null)
		{
			return;
		}

		// 次に必要経験値
		mNextLevelExpLabel = mMainWindow.Find("Page1/exp_base/num_next").GetComponent<UILabel>();
		if (mNextLevelExpLabel == null)
		{
			return;
		}

		// 経験値ゲージ
		mExpGaugeSlider = mMainWindow.Find("Page1/exp_base/gauge_exp").GetComponent<UISlider>();
		if (mExpGaugeSlider == null)
		{
			return;
		}

		// レベルアップ演出
		mLevelUpUI = mMainWindow.Find("Page1/anime_levelup/levelup").gameObject;
		if (mLevelUpUI == null)
		{
			return;
		}

		// リザルトで獲得したアイテムのオリジナル
		mOrgItem = mMainWindow.Find("Page1/get_card/grid/item_00").gameObject;
		if (mOrgItem == null)
		{
			return;
		}

		// 全体スコア
		mAttackEvaluation = mMainWindow.Find("Page2/total_base/text_attack/num_attack").GetComponent<UILabel>();
		if(mAttackEvaluation == null)
		{
			return;
		}

		// ディフェンススコア
		mDefenceEvaluation = mMainWindow.Find("Page2/total_base/text_HP/num_HP").GetComponent<UILabel>();
		if(mDefenceEvaluation == null)
		{
			return;
		}

		// スピードスコア
		mTurnEvaluation = mMainWindow.Find("Page2/total_base/text_turn/num_HP").GetComponent<UILabel>();
		if(mTurnEvaluation == null)
		{
			return;
		}
		
		// クリップボードコピースコア
		mTotalEvaluation = mMainWindow.Find("Page2/total_base/text_score/num_score").GetComponent<UILabel>();
		if(mTotalEvaluation == null)
		{
			return;
		}
		
		// ツイッター
		mTwitterButton = mMainWindow.Find("twitter/btn_twitter").gameObject;
		// The click is bound to ClickTwitterButton by method name, so renaming that method breaks
		// the binding without a compile error.
		LPDNGUI.AddEventTrigger(mTwitterButton, this, "ClickTwitterButton", "onClick");

		mTwitterReward = mMainWindow.Find("twitter/icon_all").gameObject;
		if (mTwitterReward != null)
		{
			mTwitterReward.SetActive(true);
			mTwitterReward.transform.FindChild("icon_trade").gameObject.SetActive(true);
		}
		mTwitterRewardNum = mMainWindow.Find("twitter/Label_item_num").GetComponent<UILabel>();
		// D2 pads to two digits, so a limit of 1 shows as x01.
		int limit = 1;
		if (mTwitterRewardNum != null)
		{
			mTwitterRewardNum.text = "x" + limit.ToString("D2");
		}

		// Hides the whole share area (the button's parent) until TransitionTwitter shows it at the
		// end of the flow.
		mTwitterButton.transform.parent.gameObject.SetActive(false);

		// Cleared here and set again by InitParam and SetUpParam once result data has been read.
		mFlgInit = false;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Five entries each, indexed like rankspritename: index 0 holds the highest threshold and the
	/// rank_S sprite. mrankbias holds the thresholds and mgetrankItem whether a row counts as
	/// earned; mrankitemID, mrankitemkind and mrankitemnumnum hold each row's reward.
	/// </summary>
	private int[] mrankbias = new int[5];
	private bool[] mgetrankItem = new bool[5];
	private string[] mrankitemID = new string[5];
	private RankItem[] mrankitemkind = new RankItem[5];
	private int[] mrankitemnumnum = new int[5];

	//プレイランク
	private bool usejson = true;

	// Update is called once per frame
	private void Update()
	{
		// The initial step is INITPARAM. InitParam then moves to INIT, and every later step is
		// reached from here or from a callback.
		switch(mStep)
		{
		// Runs every frame until every prefab has arrived through the Attach_ handlers and all
		// three setups have set their flag.
		case eStep.INIT:
			if(strengtheningResult == null)
			{
				SetUpAutomatedSynthesis();
			}
			if(twitterDialog == null)
			{
				SetUpTwitter();
			}
			if(!mbItemBoxSetup)
			{
				SetupItemBox();
			}

			if(IsSetUpObjAllFinish)
			{
				mStep = eStep.LOADBOSSATLAS;
			}
			break;

		// Queues the boss atlas under the battle system's boss atlas name; SetUpParam later reads
		// it back under the same path and name.
		case eStep.LOADBOSSATLAS:
		{
			string atlasPath = LoaderSetting.resultboss_atlas_asset;
			// 素材のロードリクエスト
			SystemBase<BattleResManager>.Instance.AddLoadResource(atlasPath, SystemBase<BattleSystem>.Instance.mBossAtlasName);
			// ロード開始命令
			SystemBase<BattleResManager>.Instance.reqLoading(false);
			mStep = eStep.LOADBOSSATLASWAIT;
		}
			break;
		// Polls the loader; SETPARAM needs the atlas in memory because SetUpParam calls
		// GetLoadResource on it.
		case eStep.LOADBOSSATLASWAIT:
			if(SystemBase<BattleResManager>.Instance.IsFinishLoading == true)
			{
				mStep = eStep.SETPARAM;
			}
			break;
		case eStep.INITPARAM:
			InitParam();
			break;
		case eStep.SETPARAM:
			SetUpParam();
			break;
		case eStep.COIN:
			// コイン
			UpdateCoin();
			// UpdateCoin clamps mCoinCount at 1, so this moves on once the count-up is complete or
			// a tap has forced it to 1.
			if (mCoinCount >= 1.0f)
			{
				// 経験値の加算へ
				mStep = eStep.EXP;
			}
			break;
		case eStep.EXP:
			// 経験値ゲージ
			UpdateExp();
			// When a level-up dialog has been opened, the flow waits for it to close instead of
			// using mIsLevelUpEnd, which UpdateExp sets at the same moment.
			if (mIsCallLevelUpDialog == true)
			{
				// レベルアップダイアログが出ていたら、閉じるまで次に進まない
				if (LevelUpDialogController.IsClose() == true)
				{
					mStep = eStep.TREASURE;
				}
			}
			else if (mIsLevelUpEnd == true)
			{
				mStep = eStep.TREASURE;
			}
			break;

		// UpdateTreasure does nothing, so the step waits for a tap; OnClick then starts opening
		// the first box or goes straight to Page2.
		case eStep.TREASURE:
			UpdateTreasure();
			break;
		case eStep.ITEMBOX_OPENSTANDBY:
			UpdateItemboxOpenStandby();
			break;
		case eStep.ITEMBOX_OPEN:
			UpdateItemboxOpen();
			break;
		case eStep.GETNEWTRESURE_EFFECTSTANDBY:
			UpdateGetTresureEffectStandby();
			break;
		case eStep.GETNEWTRESURE_EFFECT:
			UpdateGetTresureEffect();
			break;
		case eStep.GETNEWCHARACTER_APPEAR:
			UpdateGetNewCharacterAppear();
			break;
		case eStep.AUTOSYNTHESIS:
			UpdateAutomatedSynthesis();
			break;

		// Shows the combine result only after the monster manager has finished, the monster JSON
		// is loaded and more than 1 s has passed since OnCombineInventoryResult stamped
		// mStartTime.
		case eStep.AUTOSYNTHESIS_WAIT:
			if(MonsterManager.isProgressFinish())
			{
				if(ILoadJsonUserDefault<JsonData_TrnMonster>.GetInstance().isLoaded())
				{
					if(Time.time - mStartTime > 1.0f)
					{
						HideItemBox();
						// Hands the response stored by OnCombineInventoryResult to the result
						// view.
						strengtheningResult.SetResultParam(resultCombineInventory);
						strengtheningResult.SetView(true);
						mStep = eStep.AUTOSYNTHESIS_WAIT2;
					}
				}
			}
			break;

		// Shows the result tutorial if the saved lobby tutorial data says it has not been seen;
		// otherwise the flow goes directly to the score count.
		case eStep.TUTORIAL_SETUP:
			APEvent_Lobby.SaveLobbyTutorial_Load();
			if(!APEvent_Lobby.tutorial_data.result)
			{
				GameObject uilayer = GameObject.Find("QuestResult/UILayer/Panel");
				GameObject tuto = uilayer.transform.Find("Tutorial").gameObject;
				tuto.SetActive(true);
				tuto.GetComponent<QuestResultTutorial>().mState = QuestResultTutorial.State.INIT;
				mStep = QuestResultDialogController.eStep.TUTORIAL;
			}else{
				mStep = QuestResultDialogController.eStep.EVALUATION;
			}

			break;

		// A tap after the first second jumps the score count to its end; the return skips
		// UpdateEvaluation for this frame so the count does not move again before the next frame.
		case eStep.EVALUATION:
			if(Time.time - mStartTime > 1.0f)
			{
				if (Input.touchCount > 0 || Input.GetMouseButton(0))
				{
					if(touch == TouchPhase.Began || Input.GetMouseButtonDown(0))
					{
						//タップで演出早送り
						OnClickEvaluation();
						mStartTime = Time.time;
						return;
					}
				}
			}

			UpdateEvaluation();
			break;

		// Same tap rule as EVALUATION, but fast-forwarding through OnClickPlayRank.
		case eStep.PLAYRANK:
			if(Time.time - mStartTime > 1.0f)
			{
				if (Input.touchCount > 0 || Input.GetMouseButton(0))
				{
					if(touch == TouchPhase.Began || Input.GetMouseButtonDown(0))
					{
						//タップで演出早送り
						OnClickPlayRank();
						return;
					}
				}
			}
			UpdatePlayRank();
			break;

		case eStep.PLAYRANK_UPDATE:
			UpdatePlayRankUpdate();
			break;

		// Waits at least 1 s after mStartTime before a tap counts, so the tap that ended the
		// count-up does not also skip the rank display.
		case eStep.PLAYRANK_APPEAR:
			if(Time.time - mStartTime > 1.0f)
			{
				if (Input.touchCount > 0 || Input.GetMouseButton(0))
				{
					if(touch == TouchPhase.Began || Input.GetMouseButtonDown(0))
					{
						mStep = eStep.PLAYRANK_GETITEM;
						return;
					}
				}
			}
			break;

		// A tap here leaves immediately for the repeat-bonus check; there is no delay.
		case eStep.PLAYRANK_GETITEM:
			if (Input.touchCount > 0 || Input.GetMouseButton(0))
			{
				if(touch == TouchPhase.Began || Input.GetMouseButtonDown(0))
				{
					OnClickGetPlayRankItem();
					return;
				}
			}
			UpdatePlayRankGetitem();
			break;

		case eStep.CHECKREPEATBONUS:
			UpdateCheckRepeatBonus();
			break;

		case eStep.REPEATBONUS:
			UpdateRepeatBonus();
			break;

		// Once the chapter dialog is closed, friends go straight to the share page, and everyone
		// else first gets the friend-request dialog.
		case eStep.CHAPTER_CLEAR:
			if (ChapterClearDialogController.IsClose() == true)
			{
				if(mIsMyFriend)
				{
					TransitionTwitter();
				}
				else
				{
					FriendRequestDialogController.setActive();
					mStep = eStep.FRIEND;
				}
			}
			break;

		// Waits for the friend-request dialog opened by UpdateCheckRepeatBonus, UpdateRepeatBonus
		// or CHAPTER_CLEAR.
		case eStep.FRIEND:
			if (FriendRequestDialogController.IsClose() == true)
			{
				TransitionTwitter();
			}
			break;

		case eStep.TWITTER:
			UpdateTwitter();
			break;

		case eStep.TWITTER_DIALOG:
			Debug.Log("Twitter Dialog");
			break;

		// Deactivating the object stops further Update calls; callers poll IsEnd to see that the
		// result has finished.
		case eStep.END:
			mInstance.gameObject.SetActive(false);
			mIsEnd = true;
			// BGMのストップ
			SystemBase<AudioManager2>.Instance.Stop(AudioManager2.eKind.BGM, 0.0f);
			break;

		// Stays here until the error dialog's submit action sets END.
		case eStep.ERROR:
			break;
		}
	}

	/// <summary>
	/// Builds one closed box over each drop card. The card grid must already exist, because each
	/// box is parented under the Item_NN objects that InitGetItemData creates.
	/// </summary>
	private void SetupItemBox()
	{
		if(IsReadyItemBoxObj)
		{
			// Returns without setting the flag, so INIT tries again next frame.
			if(mResult == null)
			{
				return;
			}
			// No drops means no boxes; the flag is set so that INIT can finish.
			if(mResult.commonDropList == null || 
			   mResult.commonDropList.Length == 0)
			{
				mbItemBoxSetup = true;
				return;
			}

			mGetItemBoxList.Clear();
			
			// Clones are made from this instance, not from the prefab itself; the template is
			// destroyed once the loop is done.
			mItemBoxObj = UnityEngine.Object.Instantiate(mItemBoxPrefab) as GameObject;


			string uiname = "QuestResult/UILayer/Panel/QuestResultDialogController/Page1/get_card/grid";
			GameObject grid = GameObject.Find(uiname);
			for (int i = 0; i < mResult.commonDropList.Length; ++i)
			{
				GameObject obj = UnityEngine.Object.Instantiate(mItemBoxObj) as GameObject;

				// Must match the Item_{0:00} naming in InitGetItemData; for i = 3 both give
				// Item_03.
				string graphName = "Item_" + i.ToString("D2");
				GameObject itemObj = grid.transform.Find(graphName).gameObject;

				obj.transform.parent = itemObj.transform;
				obj.transform.localPosition = Vector3.zero;
				// The box is scaled as a child of the card object.
				obj.transform.localScale = new Vector3(100.0f, 100.0f, 1.0f);
				obj.name = "ItemBox";
				GameObject card = obj.transform.Find("item_00").gameObject;
				card.transform.localPosition = Vector3.zero;
				card.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
				// The value 10 is what AppearItemBox restores, and HideItemBox lowers it to 0
				// while dialogs are shown on top.
				card.GetComponent<SpriteRenderer>().sortingOrder = 10;
				obj.layer = 8;
				card.layer = 8;
				// The box animator is kept off here.
				obj.GetComponent<Animator>().enabled = false;

				mGetItemBoxList.Add(obj);

				// Hides the card under the box; UpdateItemboxOpen shows it again when this box is
				// opened.
				GameObject dest = itemObj.transform.Find("UI_parts_card").gameObject;
				dest.SetActive(false);
			}
			UnityEngine.Object.Destroy(mItemBoxObj);


			mbItemBoxSetup = true;
		}
}

	/// <summary>
	/// Reads the quest-end response. An error opens a message dialog and parks the flow in ERROR;
	/// otherwise it prepares the drop list and card grid and starts INIT.
	/// </summary>
	private void InitParam()
	{
		Debug.Log ("QuestResultDialogController : InitParam --------------------------------");

		if (mInstance == null)
		{
			return;
		}
		mInstance.gameObject.SetActive(true);


		Dictionary<string, QuestEndResult> table = ISettingGetter<JsonData_QuestEndDummy, QuestEndResult>.GetAll();
		string _text = "";
		string[] _strs;
		Dictionary<DialogController.selector, DialogController.Customize> items;
		// This one result code gets its own message key; every other non-zero code, or a table
		// without key "0", falls to the general error branch below.
		if(ILoadJsonUserDefault<JsonData_QuestEndDummy>.GetInstance().response_container.result_code == 160002)
		{//リザルト失敗(QE開始API未実行)
			_text = Messages.get (LocationEntityBase<QuestResult>.getInstance().transform, "QuestResultDialogController.no_quest");
			if (_text != null)
			{
				_strs = _text.Split (',');
				// The message splits on commas: parts 0 and 1 go to the dialog, and part 2 labels
				// the submit button, whose action ends the result.
				items = new Dictionary<DialogController.selector, DialogController.Customize>(){{ DialogController.selector.submit, new DialogController.Customize { text = _strs[2], action = () => { mStep = eStep.END; DialogController.setActive (false); }}}};
				DialogController.setActive (new string[2]{ _strs[0], _strs[1] }, items);
			}
			// Parks the flow until the dialog action sets END.
			mStep = eStep.ERROR;
			return;
		}
		else if((ILoadJsonUserDefault<JsonData_QuestEndDummy>.GetInstance().response_container.result_code != 0) ||
		   !table.ContainsKey("0"))
		{//リザルト失敗
			_text = Messages.get (LocationEntityBase<QuestResult>.getInstance().transform, "QuestResultDialogController.quest_error", ILoadJsonUserDefault<JsonData_QuestEndDummy>.GetInstance().response_container.result_code);
			if (_text != null)
			{
				_strs = _text.Split (',');
				items = new Dictionary<DialogController.selector, DialogController.Customize>(){{ DialogController.selector.submit, new DialogController.Customize { text = _strs[2], action = () => { mStep = eStep.END; DialogController.setActive (false); }}}};
				DialogController.setActive (new string[2]{ _strs[0], _strs[1] }, items);
			}
			mStep = eStep.ERROR;
			return;
		}

		mResult = table["0"];

		// ストレージ上陸関係クリア
		if(mResult.lastPart)
		{
			APEvent_Lobby_Dungeon.reserve_page = null;
			APEvent_Lobby_Dungeon.reserve_spot = null;
		}

		// テーブル情報を残す
		Dictionary<string, MstMonster> monsterTable = ISettingGetter<JsonData, MstMonster>.GetAll();

		// The owned-monster snapshot must be taken before MonsterManager.Reload, so that
		// checkCombineMonsterJoin can later compare the reloaded list against it.
		ResultSetting();

		MonsterManager.Reload();

		// Keeps only drops whose inventoryId is a key of the monster master table, because
		// AppearIcon indexes that table directly. For example, drops 101, 9999 and 102 with no
		// master row for 9999 leave 101 and 102.
		if(mResult.commonDropList != null)
		{
			List<EndQuestResultCommonDropList> dropListForCard = new List<EndQuestResultCommonDropList>();
			foreach(var element in mResult.commonDropList)
			{
				if(monsterTable.ContainsKey(element.inventoryId.ToString()))
				{
					dropListForCard.Add(element);
				}
			}
			mResult.commonDropList = dropListForCard.ToArray();
		}
		// Runs after the filtering, so every card clone lines up index for index with the filtered
		// drop list.
		InitGetItemData();

		// Clearing the three flags makes INIT repeat the setup for this result.
		mbAutomatedSynthesisSetup = false;
		mbItemBoxSetup = false;
		mbTwitterSetup = false;
		mStep = eStep.INIT;

		mFlgInit = true;
	}
	
	/// <summary>
	/// Fills Page1 and loads the rank data, then starts the coin count. It needs mResult from
	/// InitParam and the boss atlas loaded beforehand.
	/// </summary>
	void SetUpParam()
	{
		mQuestNameLabel.text = string.Format("{0}", LocationEntityBase<Quest>.getInstance().questtelegram.questName);
		// The label gets its real value from UpdateCoin during the count-up.
		mGetCoin = mResult.status.money;
		mGetCoinLabel.text = string.Format("0", mGetCoin);

		// Depends on mResult and on the profile exp from before the quest, read from the quest
		// telegram.
		InitExpData();

		// チャプタークリアはfirstClearの有無でチェック
		if (mResult.firstClear != null)
		{
			// ベリーハードダンジョン
			if (mResult.firstClear.category == 1 ||
				mResult.firstClear.category == 2)
			// ここまで
			{
				// チャプター
				mIsChapterClear = true;
			}
		}
		//フレンド申請チェック
		if(LocationEntityBase<Quest>.getInstance().questtelegram.friend == null){
			// A missing friend entry or a friend entry of type 2 counts as already a friend, so
			// these players skip the friend-request dialog.
			mIsMyFriend = true;
		}
		else if(LocationEntityBase<Quest>.getInstance().questtelegram.friend.type==2){
			mIsMyFriend = true;
		}

		// ボスの画像を差し替える
		GameObject obj_boss = GameObject.Find("target_boss");
		// The boss sprite is replaced only when the battle system still holds a boss character.
		AppCharacter chrInfo = SystemBase<BattleSystem>.Instance.BossChr;
		if(chrInfo != null)
		{
			string atlasPath = LoaderSetting.resultboss_atlas_asset;
			UIAtlas oAtlas = SystemBase<BattleResManager>.Instance.GetLoadResource(atlasPath, SystemBase<BattleSystem>.Instance.mBossAtlasName).GetComponent<UIAtlas>();

			obj_boss.GetComponent<UISprite>().atlas = oAtlas;
			obj_boss.GetComponent<UISprite>().spriteName = SystemBase<BattleSystem>.Instance.mBossAtlasName;
		}

		// 状態初期化
		mCoinCount		= 0.0f;
		// Resets the state flags that OnClick and the Update steps read, before the count-up
		// starts.
		mExpCount		= 0.0f;
		mIsEnd			= false;
		mIsCallLevelUpDialog = false;
		mlevelupstandby = false;

		//ここからはプレイランク
		if(usejson)
		{
			// Takes the play-rank block of the first entry in the same quest-end table that
			// InitParam read.
			QuestPlayRankData playdata = Enumerable.First(ISettingGetter<JsonData_QuestEndDummy, QuestEndResult>.GetAll()).Value.playRank;

			//ランクX
			mrankbias[4] = playdata.rankSetting.score1;	//S以上
			//ランクC
			mrankbias[3] = playdata.rankSetting.score2;	//A以上
			//ランクB
			mrankbias[2] = playdata.rankSetting.score3;	//B以上
			//ランクA
			mrankbias[1] = playdata.rankSetting.score4;	//C以上
			//ランクS
			mrankbias[0] = playdata.rankSetting.score5;	//D以上

			// High score stored before this play; a stored 0 is turned into -1 just below, meaning
			// no record.
			mRecord = playdata.highScore.score;

			//奇数で最高アタック
			mAttackResult = SystemBase<BattleSystem>.Instance.AttackResult;
			
			//偶数で最低アタック
			mDefenceResult = SystemBase<BattleSystem>.Instance.DefenceResult;
			
			//最速
			mTurnResult = SystemBase<BattleSystem>.Instance.TurnResult;
			if(mRecord == 0)
			{
				//0点なら-1
				mRecord = -1;
			}
			//ランクとってるか
			mgetrankItem[0] = false;
			// All rows start as not earned; the checks below mark the ones earned in earlier
			// plays.
			mgetrankItem[1] = false;
			mgetrankItem[2] = false;
			mgetrankItem[3] = false;
			mgetrankItem[4] = false;

			//取ったランク出しておく
			if(mRecord > mrankbias[4] && !playdata.result1.isNew )
			{
				// A row counts as already earned when the stored record is above its threshold and
				// its reward is not flagged new. With thresholds 4000, 3000, 2000, 1000, 0 and a
				// record of 2500, rows 2, 3 and 4 start out earned.
				mgetrankItem[4] = true;
			}
			if(mRecord > mrankbias[3] && !playdata.result2.isNew)
			{
				mgetrankItem[3] = true;
			}
			if(mRecord > mrankbias[2] && !playdata.result3.isNew)
			{
				mgetrankItem[2] = true;
			}
			if(mRecord > mrankbias[1] && !playdata.result4.isNew)
			{
				mgetrankItem[1] = true;
			}
			if(mRecord > mrankbias[0] && !playdata.result5.isNew)
			{
				mgetrankItem[0] = true;
			}

			//前のプレイランクより低かったら更新しない
			//最低ランクでもハイスコアアニメするので
			if(!mgetrankItem[0] && !mgetrankItem[1] && !mgetrankItem[2] && !mgetrankItem[3] && !mgetrankItem[4])
			{
				// No earned row means the record is treated as absent.
				mRecord = -1;
			}

			//3～1～2
			//アイテムかなり多いのでjsonからとってくる
			//ランク1
			QuestPlayRankData.RewordDetailInfo.DataCategory id1 = playdata.result1.rewardDetail.category;
			// The JSON order is reversed into the arrays: result1 fills index 4 and result5 fills
			// index 0. SetupRankItemKind applies the same reversal through 4 - i.
			mrankitemID[4] = playdata.result1.rewardDetail.item_id;
			SetupRankItemKind(id1, 0);
			
			//ランク2
			QuestPlayRankData.RewordDetailInfo.DataCategory id2 = playdata.result2.rewardDetail.category;
			mrankitemID[3] = playdata.result2.rewardDetail.item_id;
			SetupRankItemKind(id2, 1);
			
			
			//ランク3
			QuestPlayRankData.RewordDetailInfo.DataCategory id3 = playdata.result3.rewardDetail.category;
			mrankitemID[2] = playdata.result3.rewardDetail.item_id;
			SetupRankItemKind(id3, 2);
			
			//ランク4
			QuestPlayRankData.RewordDetailInfo.DataCategory id4 = playdata.result4.rewardDetail.category;
			mrankitemID[1] = playdata.result4.rewardDetail.item_id;
			SetupRankItemKind(id4, 3);
			
			//ランク5
			QuestPlayRankData.RewordDetailInfo.DataCategory id5 = playdata.result5.rewardDetail.category;
			mrankitemID[0] = playdata.result5.rewardDetail.item_id;
			SetupRankItemKind(id5, 4);

			//5～1～4
			//アイテム数for出し
			mrankitemnumnum[4] = playdata.result1.rewardDetail.count;
			mrankitemnumnum[3] = playdata.result2.rewardDetail.count;
			mrankitemnumnum[2] = playdata.result3.rewardDetail.count;
			mrankitemnumnum[1] = playdata.result4.rewardDetail.count;
			mrankitemnumnum[0] = playdata.result5.rewardDetail.count;
			
			//初期ランク出し
			int initrankres = mAttackResult - mDefenceResult + mTurnResult;
			if(initrankres < 0)
			{
				initrankres = 0;
			}
			
			//初期ランク出し
			for( int i = 0; i < 5; i++)
			{
				// Scans from the highest threshold down and keeps the first one reached. With 700
				// and thresholds 4000, 3000, 2000, 1000, 0, the scan ends at i = 4.
				if(initrankres >= mrankbias[i])
				{
					mRank = i;
					break;
				}
			}
		}
		//--------ダミー↓---------
		else
		{
			//----判定基準
			//ランクS
			mrankbias[4] = 0;	//S以上
			//ランクC
			mrankbias[3] = 1000;	//A以上
			//ランクB
			mrankbias[2] = 2000;	//B以上
			//ランクA
			mrankbias[1] = 3000;	//C以上
			//ランクS
			mrankbias[0] = 4000;	//D以上
			
			//加算ポイント
			//奇数で最高アタック
			mAttackResult = 1000;
			//偶数で最低アタック
			mDefenceResult = 800;
			//最速
			mTurnResult = 500;


			//ランクとってるか
			//今回記録ありか
			mRecord = -1;
			// Fixed values for the non-JSON path, none of them earned.
			mgetrankItem[4] = false;
			mgetrankItem[3] = false;
			mgetrankItem[2] = false;
			mgetrankItem[1] = false;
			mgetrankItem[0] = false;
			
			
			mrankitemkind[4] = RankItem.OTHER;
			mrankitemkind[3] = RankItem.JEM;
			mrankitemkind[2] = RankItem.KORO;
			mrankitemkind[1] = RankItem.FRIEND;
			mrankitemkind[0] = RankItem.COIN;
			
			//5～1～4
			//アイテム数for出し
			mrankitemnumnum[4] = 1;
			mrankitemnumnum[3] = 1;
			mrankitemnumnum[2] = 1;
			mrankitemnumnum[1] = 1;
			mrankitemnumnum[0] = 1;
			
		}
		//----------ダミーは---------

		mfirsttime = Time.time;

		// Stops the current BGM before requesting the result BGM.
		SystemBase<AudioManager2>.Instance.StopBGM(0.0f);
		SystemBase<AudioManager2>.Instance.ReqBGM("bgm_battle_06", true, null, null);

		SystemBase<AudioManager2>.Instance.ReqSE("se_result", null);//吹き出し以外のSE

		// OnClick ignores taps for 0.5 s after the mfirsttime stamp set just above.
		mFlgInit = true;

		// Count-up order from here: coin, then exp, then treasure.
		mStep = eStep.COIN;
	}

	/// <summary>
	/// Stores the kind at 4 - i, so i = 0 (result1) lands in index 4. Both point categories map to
	/// JEM, and a category not listed leaves the entry as it was.
	/// </summary>
	private void SetupRankItemKind(QuestPlayRankData.RewordDetailInfo.DataCategory itemkind, int i)
	{
		switch(itemkind)
		{
		case QuestPlayRankData.RewordDetailInfo.DataCategory.Card:
			mrankitemkind[4-i] = RankItem.OTHER;
			break;
		case QuestPlayRankData.RewordDetailInfo.DataCategory.ChargePoint:
			mrankitemkind[4-i] = RankItem.JEM;
			break;
		case QuestPlayRankData.RewordDetailInfo.DataCategory.NoChargePoint:
			mrankitemkind[4-i] = RankItem.JEM;
			break;
		case QuestPlayRankData.RewordDetailInfo.DataCategory.Money:
			mrankitemkind[4-i] = RankItem.COIN;
			break;
		case QuestPlayRankData.RewordDetailInfo.DataCategory.FriendPoint:
			mrankitemkind[4-i] = RankItem.FRIEND;
			break;
		case QuestPlayRankData.RewordDetailInfo.DataCategory.TradeItem:
			mrankitemkind[4-i] = RankItem.KORO;
			break;
		}
	}
	

	/// <summary>
	/// Tap handler that skips or advances the current step. Taps in the first 0.5 s after
	/// SetUpParam are ignored.
	/// </summary>
	private void OnClick()
	{
		if (mInstance == null)
		{
			return;
		}

		if(Time.time-mfirsttime < 0.5f)
		{
			return;
		}

		// Forcing mCoinCount to 1 makes the next UpdateCoin show the full amount, and the COIN
		// step then moves on.
		if (mStep == eStep.COIN)
		{
			// 獲得コインを加算し終わっていなかったら
			if (mCoinCount < 1.0f)
			{
				// 加算終了
				mCoinCount = 1.0f;
			}
		}
		else if (mStep == eStep.EXP)
		{
			// 獲得経験値を加算し終わっていなかったら
			if (mExpCount < 1.0f)
			{
				// Jumps the exp display to its final state in a single tap instead of running the
				// per-level passes.
				mLevelUpUI.SetActive(true);
				Animator anim = mLevelUpUI.GetComponent<Animator>();
				anim.enabled = true;
				// Replays the default state only when no level-up clip is running.
				if(!mlevelupstandby)
				{
					anim.Play("Base Layer.default");
				}
				//レベルアップ時
				if (mIsLevelUp == true)
				{
					// Jumps to the final level: the level-up clip plays, and the gauge values are
					// recomputed from mLevelAfter and the exp in the result.
					anim.Play("Base Layer.levelup@all");
					mlevelupstandby = true;
					SystemBase<AudioManager2>.Instance.StopSE();
					SystemBase<AudioManager2>.Instance.ReqSE("se_player_lvup", null);
					Dictionary<string, QuestEndResult> table = ISettingGetter<JsonData_QuestEndDummy, QuestEndResult>.GetAll();
					var tmp = table["0"];

					mTotalLevelExp = UtilityGame.CalcUserTotalExp(mLevelAfter);
					mNextLevelExp = UtilityGame.CalcUserNextExp(mLevelAfter);

					// Exp held inside the final level. For example, final exp 5200 with 5000 from
					// CalcUserTotalExp(mLevelAfter) gives 200.
					mHaveNextLevelExp = tmp.status.exp - mTotalLevelExp;

					// With nothing left to add, UpdateExp keeps the gauge where it is and, because
					// mExpCount is 1, goes straight to its end handling.
					mGetExp = 0;
					GameObject obj = GameObject.Find("Label_lv_num");
					//次のレベルをここで書いておく
					obj.GetComponent<UILabel>().text = mLevelAfter.ToString();
				}

				// 加算終了
				mExpCount = 1.0f;
			}
			// レベルアップダイアログを出していなかったら
			// 普通にカットしたときの処理↓
			else if (mIsCallLevelUpDialog == false)
			{
				// A second tap after the count has finished leaves EXP when no level-up dialog was
				// opened.
				mStep = eStep.TREASURE;
			}
		}

		else if (mStep == eStep.TREASURE)
		{
			// 結果がなしだった場合、次のページに進む
			if(mResult.commonDropList == null)
			{//ドロップアイテムなしの場合

				// A null drop list goes straight to Page2. An empty list reaches the same place
				// through UpdateItemboxOpenStandby.
				mStep = QuestResultDialogController.eStep.TUTORIAL_SETUP;
				PageUpdate();
				return;
			}

			// Box opening starts at index 0.
			mgetTresureCounter = 0;
			mStep = eStep.ITEMBOX_OPENSTANDBY;
		}
		else if (mStep == eStep.EVALUATION)
		{
			
			// Same 1 s guard as the EVALUATION case in Update.
			if(Time.time - mStartTime > 1.0f)
			{
				OnClickEvaluation();
			}
		}
		else if(mStep == eStep.PLAYRANK)
		{
			OnClickPlayRank();
		}
		else if(mStep == eStep.PLAYRANK_UPDATE)
		{
			OnClickPlayRankUpdate();
		}
		//ここまでプレイランク
		else if(mStep == eStep.PLAYRANK_GETITEM)
		{
			OnClickGetPlayRankItem();
		}

		else if(mStep == eStep.CHAPTER_CLEAR)
		{
;		}

		else if(mStep == eStep.FRIEND)
		{
		}
		else if(mStep == eStep.TWITTER)
		{
			// A tap on the share page ends the result.
			mStep = eStep.END;
		}
		else if(mStep == eStep.END)
		{
		}
	}


	
	/// <summary>
	/// The first call jumps every score counter to its target and shows the rank rows reached. A
	/// second call, once the counters match, moves on to the rank display.
	/// </summary>
	private void OnClickEvaluation(){
		//演出ここまで→
		if(mAttackResultNow == mAttackResult 
		   && mDefenceResultNow == mDefenceResult
		   && mTurnResultNow == mTurnResult)
		{
			// The counters already match their targets, so the flow goes on to the rank display.
			SystemBase<AudioManager2>.Instance.ReqSE("se_st_change", null);
			mStartTime = Time.time;
			mStep = eStep.PLAYRANK_APPEAR;
		}
		else
		{
			// Snaps every counter to its final value.
			mAttackResultNow = mAttackResult;
			mDefenceResultNow = mDefenceResult;
			mTurnResultNow = mTurnResult;
			
			
			//_-_-_-_最終スコア出し
			mTotalResult = mAttackResultNow
				-mDefenceResultNow
					+mTurnResultNow;
			
			// Writes the labels and recomputes the total from the counters just snapped.
			appearPlayResult();
			
			if(mTotalResult < 0)
			{
				mTotalResult = 0;
			}
			
			for( int i = 0;i < 5;i++)
			{
				if(!mgetrankItem[i]
				   && mTotalResult >= mrankbias[i])
				{
					// AppearRankPanel runs before the row is marked earned, because it plays the
					// spade animation only for rows that are not yet marked.
					AppearRankPanel(i);
					mgetrankItem[i] = true;
					
					//一番下のでそろそろ飛ぶから
					if(i == mRank)
					{
						// Reaching the final rank's row shows the big rank sprite and resets the
						// count speed.
						AppearPlayRank();
						updatespeeddown = false;
						updatespeed = 60.0f;
					}
				}
			}
			
			//←ここまで演出早送り
		}
	}

	//-----------↓↓↓
	//プレイランク　ここから
	private int mRecord;	//スコア
	/// <summary>
	/// Row index of this play's final rank, worked out in SetUpParam; index 0 is the top row.
	/// </summary>
	private int mRank;

	//加算減算スピードを調整する
	private float updatespeed = 60.0f;//除算用の値

	/// <summary>
	/// Fast-forwards the way OnClickEvaluation does, then moves to PLAYRANK_UPDATE, where the next
	/// tap goes on to the repeat-bonus check.
	/// </summary>
	private void OnClickPlayRank()
	{
		int haverank = 5;
		//ランク持ってるか検査
		for( int i = 4;i >= 0;i--){
			if(mgetrankItem[i]){
				haverank = i;
				break;
			}
		}
		//新規ランクか
		int newrank = GetRank(mTotalResult);

		//演出ここまで→
		appearPlayResult();
		
		if(mTotalResult < 0)
		{
			mTotalResult = 0;
		}

		for( int i = 0;i < 5;i++)
		{
			if(!mgetrankItem[i]
			   && mTotalResult >= mrankbias[i])
			{
				AppearRankPanel(i);
				mgetrankItem[i] = true;

				//一番下のでそろそろ飛ぶから
				if(i == mRank)
				{
					AppearPlayRank();
					updatespeeddown = false;
					updatespeed = 60.0f;
				}
			}
		}

		// PLAYRANK_UPDATE redraws the score labels every frame until OnClick calls
		// OnClickPlayRankUpdate.
		mStep = QuestResultDialogController.eStep.PLAYRANK_UPDATE;
		
		//←ここまで演出早送り
	}

	//更新
	private void OnClickPlayRankUpdate()
	{
		// Stamps the time and moves on to the repeat-bonus check.
		mStartTime = Time.time;
		mStep = QuestResultDialogController.eStep.CHECKREPEATBONUS;
	}

	private void OnClickGetPlayRankItem()
	{
		// Unlike OnClickPlayRankUpdate, this does not restamp mStartTime.
		mStep = eStep.CHECKREPEATBONUS;
	}

	/// <summary>
	/// Swaps this dialog for the share window, which SetUpTwitter created under the same parent
	/// with the name UI_layout_twitter; Transform.Find also finds it while it is inactive.
	/// </summary>
	public void ClickTwitterButton()
	{
		// 次ページへ
		GameObject uilayer = GameObject.Find("QuestResult/UILayer/Panel");
		GameObject dest1 = uilayer.transform.Find("QuestResultDialogController").gameObject;
		dest1.SetActive(false);
		GameObject dest2 = uilayer.transform.Find("UI_layout_twitter").gameObject;
		dest2.SetActive(true);
	}

	// リザルト終了したかどうか
	public bool IsEnd()
	{
		// Set only by the END step.
		return mIsEnd;
	}
	
	/// <summary>
	/// Sets up the exp display as it was before the quest, so UpdateExp can animate the gain from
	/// there.
	/// </summary>
	private void InitExpData()
	{
		if (mResult == null)
		{
			return;
		}

		// Gain is the new total minus the exp held before the quest, floored at 0. For example,
		// 1350 - 1200 gives 150.
		mGetExp = Mathf.Max(mResult.status.exp-(int)LocationEntityBase<Quest>.getInstance().questtelegram.profile.exp, 0);
		mGetExpLabel.text = string.Format("{0}", mGetExp);
		
		mIsLevelUp = mResult.isLevelUp;
		
		mLevelBefore = LocationEntityBase<Quest>.getInstance().questtelegram.profile.level;
		// mLevelAfter is taken only on a level-up, so it is meaningful only when mIsLevelUp is
		// true.
		if (mIsLevelUp == true)
		{
			mLevelAfter = mResult.status.level;
		}
		
		mTotalLevelExp = UtilityGame.CalcUserTotalExp(mLevelBefore);
		mNextLevelExp = UtilityGame.CalcUserNextExp(mLevelBefore);
		
		// Exp inside the old level. For example, old exp 1200 with 1000 from CalcUserTotalExp
		// gives 200; with a span of 500 the label shows 300 and the gauge 0.4.
		mHaveNextLevelExp = (int)LocationEntityBase<Quest>.getInstance().questtelegram.profile.exp - mTotalLevelExp;
		mNextLevelExpLabel.text = string.Format("{0}", mNextLevelExp - mHaveNextLevelExp);
		
		mExpGaugeSlider.value = (float)mHaveNextLevelExp / (float)mNextLevelExp;
		
		//現在のレベルを書いておこう
		GameObject obj = GameObject.Find("Label_lv_num");
		// The level label starts at the old level; UpdateExp raises it each time the gauge fills.
		obj.GetComponent<UILabel>().text = mLevelBefore.ToString();
	}

	/// <summary>
	/// リザルトで入手したアイテムを表示するのに必要な情報を、あらかじめ設定しておく
	/// </summary>
	private void InitGetItemData()
	{
		// Clones the template card once per drop, hides its count, status and collider, then
		// removes the template, so the grid holds only real drops.
		if (mOrgItem == null)
		{
			return;
		}

		if (mResult == null)
		{
			return;
		}
		
		// なしなら、オリジナルを非表示にして終了
		if (mResult.commonDropList == null)
		{
			// With no drops, only the template is removed.
			mOrgItem.SetActive(false);
			UnityEngine.Object.Destroy(mOrgItem);
			return;
		}
		
		// Grid whose children SetupItemBox, UpdateItemboxOpen and the other Item_NN lookups search
		// by name.
		GameObject grid = mMainWindow.Find("Page1/get_card/grid").gameObject;
		
		// 複製
		for (int i = 0; i < mResult.commonDropList.Length; ++i)
		{
			GameObject obj = UnityEngine.Object.Instantiate(mOrgItem) as GameObject;
			// This name is the key the other methods use to find the slot again, for example
			// Item_02.
			obj.name = string.Format("Item_{0:00}", i);
			obj.transform.parent = grid.transform;
			obj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);

			// アイテムの個数は非表示
			obj.transform.Find("UI_parts_card/Label").gameObject.SetActive(false);

			// ステータス非表示
			obj.transform.Find("UI_parts_card/state_01").gameObject.SetActive(false);
			
			// 当たり判定コリジョンの無効化
			obj.transform.Find("UI_parts_card").collider.enabled = false;

			// Index in this list matches the index in the filtered drop list.
			mGetItemList.Add(obj);
		}
		mOrgItem.SetActive(false);
		UnityEngine.Object.Destroy(mOrgItem);
		
		// Makes the grid lay out the new children and lets the panel redraw widgets that move.
		grid.GetComponent<UIPanel>().widgetsAreStatic = false;
		grid.GetComponent<UIGrid>().repositionNow = true;

		// Fills every card's sprites now; the cards stay hidden under their boxes until each box
		// is opened.
		for(int i=0; i < mResult.commonDropList.Length; ++i)
		{
			AppearIcon( i );
		}
	}
	
	/// <summary>
	/// コインの更新
	/// </summary>
	private void UpdateCoin()
	{
		// Counts the coin label from 0 to mGetCoin over about one second.
		if (mGetCoinLabel == null)
		{
			return;
		}

		// SE再生
		if(!mIsCoinSE)
		{
			// Starts the loop sound once; it stops when the count reaches 1.
			SystemBase<AudioManager2>.Instance.ReqSELoop("se_result_money", null);
			mIsCoinSE = true;
		}

		// The label lags the counter by one frame. For example, mGetCoin 500 and a counter of 0.4
		// show 200.
		int rate = Mathf.RoundToInt(Mathf.Lerp(0.0f, mGetCoin, mCoinCount));
		mGetCoinLabel.text = string.Format("{0}", rate);
		mCoinCount += Time.deltaTime;
		// Clamps the counter at 1 and writes the exact total, which also satisfies the COIN step's
		// check.
		if (mCoinCount > 1.0f)
		{
			mCoinCount = 1.0f;
			mGetCoinLabel.text = string.Format("{0}", mGetCoin);
			SystemBase<AudioManager2>.Instance.StopSELoop();
		}
	}
	
	/// <summary>
	/// 経験値の更新
	/// </summary>
	private void UpdateExp()
	{
		// Animates one level's gauge per pass. When the gain spills over, the gauge is filled, the
		// level is raised, the rest is carried into the next pass and the counter restarts; once
		// the gain fits, the pass ends and a level-up dialog opens if the result reported a
		// level-up.
		if (mNextLevelExpLabel == null)
		{
			return;
		}
		if (mExpGaugeSlider == null)
		{
			return;
		}

		// SE再生
		if(!mIsExpSE)
		{
			SystemBase<AudioManager2>.Instance.ReqSELoop("se_result_exp", null);
			mIsExpSE = true;
		}

		// Worked case: span 100, held 70, gain 50 gives fbefore 30 and fAfter -20, so 20 is
		// carried over and the label counts 30 down to 0.
		int fbefore = mNextLevelExp - mHaveNextLevelExp;
		int fAfter = fbefore - mGetExp;
		
		// A negative value means this gain fills the gauge; the carry is used once the label
		// reaches 0.
		if (fAfter < 0)
		{
			mCarryOverExp = Mathf.Abs(fAfter);
			fAfter = 0;
		}
		//ここにレベルアップの経験値のバーを埋めた時の処理↓
		else if (mIsLevelUp == true
			     && mExpCount >= 1.0f)
		{
			// レベルアップの演出をまだ出していなかったら
			if (mIsCallLevelUpDialog == false)
			{
				// The gain fits in this level, the counter is done and a level-up happened, so the
				// dialog opens once; the unopened boxes are sent behind it first.
				HideItemBox();
				LevelUpDialogController.setActive();
				mIsCallLevelUpDialog = true;

				// 演出が終わったら戻り
				SystemBase<AudioManager2>.Instance.StopSELoop();
				// Set together with the dialog; the EXP step still waits for the dialog to close
				// because it checks mIsCallLevelUpDialog first.
				mIsLevelUpEnd = true;
			}
		}
		//レベルアップを出さない場合
		else if (mExpCount >= 1.0f)
		{
			// No level-up: the count simply ends.
			SystemBase<AudioManager2>.Instance.StopSELoop();
			mIsLevelUpEnd = true;
		}

		// Interpolates the remaining-exp label between its start and end values by the counter.
		int nNextLevelExpTemp = Mathf.RoundToInt(Mathf.Lerp(fbefore, fAfter, mExpCount));
		mNextLevelExpLabel.text = string.Format("{0}", nNextLevelExpTemp);
		
		// Gauge goes from the held ratio to the ratio after the gain, capped at 1. In the example,
		// 0.7 moves toward 1.2, which is capped to 1.
		float fBeforGauge = (float)mHaveNextLevelExp / (float)mNextLevelExp;
		float fAfterGauge = ((float)mHaveNextLevelExp + (float)mGetExp) / mNextLevelExp;
		if (fAfterGauge >= 1.0f)
		{
			fAfterGauge = 1.0f;
		}
		float fGauge = Mathf.Lerp(fBeforGauge, fAfterGauge, mExpCount);
		mExpGaugeSlider.value = fGauge;

		//次のレベルがたまる演出↓
		if (nNextLevelExpTemp <= 0)
		{
			// The clip is marked as not running, so the default state is replayed below.
			mlevelupstandby = false;
			mLevelUpUI.SetActive(false);
		}

		// The level-up object stays active; only its animator state changes.
		mLevelUpUI.SetActive(true);

		Animator mAnimator = mLevelUpUI.GetComponent<Animator>();
		mAnimator.enabled = true;
		// While a level-up clip is running, the default state is not replayed, so the clip is not
		// cut off.
		if(!mlevelupstandby)
		{
			mAnimator.Play("Base Layer.default");
		}

		// ゲージが増えきってモーション再生完了したら
		// レベルは上がっているよ
		if (nNextLevelExpTemp <= 0)
		{
			// The carry becomes the next pass's gain. In the example, 20 is added to an empty
			// gauge for the new level.
			mGetExp = mCarryOverExp;
			mLevelBefore += 1;
			mTotalLevelExp = UtilityGame.CalcUserTotalExp(mLevelBefore);
			mNextLevelExp = UtilityGame.CalcUserNextExp(mLevelBefore);
			mHaveNextLevelExp = 0;
			mAnimator.Play("Base Layer.levelup@all");
			mlevelupstandby = true;
			//サウンドが被ってるので止める
			SystemBase<AudioManager2>.Instance.StopSE();
			SystemBase<AudioManager2>.Instance.ReqSE("se_player_lvup", null);
			//レベルを更新
			GameObject obj = GameObject.Find("Label_lv_num");
			obj.GetComponent<UILabel>().text = mLevelBefore.ToString();
			//これやらないとゲージがたまった状態なのに経験値は入っているままで
			//もう一度ゲージが溜まるまでの間に経験値が積まれて表示がおかしくなるから
			mExpCount = 0.0f;
		}
		// Counts toward 1 over about one second and stops there.
		mExpCount += Time.deltaTime;
		if (mExpCount > 1.0f)
		{
			mExpCount = 1.0f;
		}
	}
	
	/// <summary>
	/// 獲得アイテムの更新
	/// </summary>
	private void UpdateTreasure()
	{
	}

	/// <summary>
	/// Plays the opening effect at the next unopened box, or switches to Page2 once every drop has
	/// been handled.
	/// </summary>
	void UpdateItemboxOpenStandby()
	{
		//アイテムボックスを開けるエフェクトを出す
		if(mgetTresureCounter < mResult.commonDropList.Length)
		{
			// A temporary object gives the effect its position and is destroyed right after the
			// effect is created.
			GameObject obj = new GameObject("obj");
			obj.layer = LayerMask.NameToLayer("UINGUI");
			obj.transform.position = mGetItemBoxList[mgetTresureCounter].transform.position;
			particleEffect = SystemBase<EffectControlSystem>.Instance.CreateEft(obj, "eff_cm_0255_00", "Joint").gameObject;
			UnityEngine.Object.Destroy(obj);
			particleEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			mStartTime = Time.time;
			mStep = eStep.ITEMBOX_OPEN;
		}
		else
		{
			// Every box has been opened, so the flow moves on to the tutorial check and Page2.
			mStep = QuestResultDialogController.eStep.TUTORIAL_SETUP;
			PageUpdate();
		}
	}

	/// <summary>
	/// Effect created for the box being opened; UpdateItemboxOpen raises its particles' sorting
	/// order.
	/// </summary>
	private GameObject particleEffect;

	void UpdateItemboxOpen()
	{
		// Moves the effect's particles to sorting order 20, above the boxes at 10, so the burst
		// draws in front of them.
		if(particleEffect != null){
			
			GameObject kira00 = GameObject.Find("kira00");
			if(kira00 != null)
			{
				kira00.GetComponent<ParticleSystem>().renderer.sortingOrder = 20;
			}
			
			GameObject flash00 = GameObject.Find("flash00");
			if(flash00 != null)
			{
				flash00.GetComponent<ParticleSystem>().renderer.sortingOrder = 20;
			}
			
			GameObject center00 = GameObject.Find("center00");
			if(center00 != null)
			{
				center00.GetComponent<ParticleSystem>().renderer.sortingOrder = 20;
			}
			
			GameObject center01 = GameObject.Find("center01");
			if(center01 != null)
			{
				center01.GetComponent<ParticleSystem>().renderer.sortingOrder = 20;
			}
		}

		// After 0.24 s the box is removed and the card under it appears.
		if(Time.time - mStartTime > 0.24f)
		{
			string uiname = "QuestResult/UILayer/Panel/QuestResultDialogController/Page1/get_card/grid";
			GameObject grid = GameObject.Find(uiname);
			string graphName = "Item_" + mgetTresureCounter.ToString("D2") + "/ItemBox";
			GameObject itemObj = grid.transform.Find(graphName).gameObject;
			mGetItemBoxList[mgetTresureCounter].SetActive(false);

			//カードを表示させる
			GameObject card = mGetItemList[mgetTresureCounter].transform.Find("UI_parts_card").gameObject;
			// Reactivates the card that SetupItemBox hid, and refreshes its sprites.
			card.SetActive(true);
			AppearIcon( mgetTresureCounter );

			mStartTime = Time.time;
			// Next comes the check for auto-combine, a new-card screen or the next box.
			mStep = eStep.GETNEWTRESURE_EFFECTSTANDBY;
		}
	}

	/// <summary>
	/// Picks the follow-up for the card just revealed: an auto-combine request when
	/// checkCombineMonsterJoin finds a pair, the move to Page2 when every drop is done, or else the
	/// new-item animation.
	/// </summary>
	void UpdateGetTresureEffectStandby()
	{
		if(mgetTresureCounter < mResult.commonDropList.Length &&
		   checkCombineMonsterJoin(mResult.commonDropList[mgetTresureCounter].inventoryId))
		{
			if(AutoCombineInventory != null)
			{
				// Drops the previous request component before adding a new one, so only one
				// request component is on the object.
				Destroy(AutoCombineInventory);
			}
			AutoCombineInventory = gameObject.AddComponent<LoadJsons_CombineInventory>();
			AutoCombineInventory.onFinish = OnCombineInventoryResult;
			// checkCombineMonsterJoin leaves at most one pair, so its base becomes the combine
			// base.
			AutoCombineInventory.base_id = combine.ElementAt(0).base_Idx;
			AutoCombineInventory.type = 1;
			AutoCombineInventory.material_ids.Clear();

			Debug.Log("base_Idx {0}", combine.ElementAt(0).base_Idx);

			// Moves every pair with that base into the request's materials and removes it from
			// combine; the loop ends when nothing more matches.
			while(combine.Any())
			{
				AutoCombineData matchItem = combine.Find(obj => {
					return obj.base_Idx == AutoCombineInventory.base_id;
				});

				if(matchItem == null)
				{
					break;
				}

				Debug.Log("add material {0}", matchItem.material_Idx);

				AutoCombineInventory.material_ids.Add(matchItem.material_Idx);
				combine.Remove(matchItem);
			}

			mStartTime = Time.time;
			// The request's onFinish callback, OnCombineInventoryResult, moves the flow on to
			// AUTOSYNTHESIS_WAIT.
			mStep = eStep.AUTOSYNTHESIS;
		}
		//リザルトのアイテムすべて終わっていたら
		else if(mgetTresureCounter == mResult.commonDropList.Length)
		{
			// Handles a counter that has already reached the end of the list.
			mStep = QuestResultDialogController.eStep.TUTORIAL_SETUP;
			PageUpdate();
		}
		else
		{
			// Starts the new-item animation on the card that was just revealed.
			string graphName = "Item_" + mgetTresureCounter.ToString("D2") + "/anime_new/treasure_base";
			GameObject card = GameObject.Find(graphName);
			card.GetComponent<Animator>().enabled = true;
			mStartTime = Time.time;
			mStep = eStep.GETNEWTRESURE_EFFECT;
		}
	}

	/// <summary>
	/// After 1 s, either moves on to the next box or opens the new-card screen for this drop.
	/// </summary>
	void UpdateGetTresureEffect()
	{
		if(Time.time - mStartTime > 1.0f)
		{
			// A drop whose inventoryId is above 2000, or which has no newFlag, skips the new-card
			// screen.
			if(mResult.commonDropList[mgetTresureCounter].inventoryId > 2000 || !mResult.commonDropList[mgetTresureCounter].newFlag)
			{
				//次の獲得アイテムへ
				mgetTresureCounter++;
				mStep = eStep.ITEMBOX_OPENSTANDBY;
			}
			else
			{
				// The callback brings Page1 back and moves on to the next box when the new-card
				// screen finishes.
				Action back = () => { GotoBackFromNewGetCard(); };
				MstMonster monster = MonsterManager.getMonster(mResult.commonDropList[mgetTresureCounter].inventoryId.ToString());
				BackGroundFrame.additive_state = new LLState_GetCard(monster,
				                                                     mResult.commonDropList[mgetTresureCounter].newFlag,
				                                                     back);
				// Update does nothing in this step; the flow waits for the callback.
				mStep = eStep.GETNEWCHARACTER_APPEAR;
				
				GameObject obj1 = GameObject.Find("QuestResult/UILayer/Panel/QuestResultDialogController/Page1");
				// Page1 and result_paper are hidden while the new-card screen shows; result_paper
				// is kept in a field so it can be reactivated.
				obj1.SetActive(false);
				result_paper = GameObject.Find("result_paper");
				result_paper.SetActive(false);
				HideItemBox();
				
				mStartTime = Time.time;
			}
		}
	}

	void UpdateGetNewCharacterAppear()
	{
	}

	public void UpdateAutomatedSynthesis()
	{
	}

	/// <summary>
	/// Advances each score counter by target / updatespeed per frame and recomputes the total. It
	/// shows each rank row as the total reaches its threshold, slows down just before the final
	/// rank, and ends the count when the total reaches the full score.
	/// </summary>
	public void UpdateEvaluation()
	{
		//スコア更新
		if(updatespeeddown && mTotalResult > AttenuationStart){
			// While slowing down, the divisor grows by 300 per frame, so the per-frame step
			// shrinks quickly once the total passes AttenuationStart.
			updatespeed += 300;
		}
		if(mAttackResultNow < mAttackResult)
		{
			// With a target of 1000 and a divisor of 60, each frame adds 16. Integer division
			// would add nothing to targets below the divisor, so those get +1 per frame instead.
			mAttackResultNow += (int)(mAttackResult/updatespeed);
			if(mAttackResult < updatespeed){
				mAttackResultNow ++;
			}
		}
		else
		{
			mAttackResultNow = mAttackResult;
		}
		
		if(mDefenceResultNow < mDefenceResult)
		{
		   mDefenceResultNow += (int)(mDefenceResult/updatespeed);
			if(mDefenceResult < updatespeed)
			{
				mDefenceResultNow++;
			}
		}
		else
		{
			mDefenceResultNow = mDefenceResult;
		}
		
		if(mTurnResultNow < mTurnResult)
		{
			mTurnResultNow += (int)(mTurnResult/updatespeed);
			if(mTurnResult < updatespeed){
				mTurnResultNow ++;
			}
		}
		else{
			mTurnResultNow = mTurnResult;
		}
		
		
		//_-_-_-_最終スコア出し
		mTotalResult = mAttackResultNow
				-mDefenceResultNow
					+mTurnResultNow;
		
		// The total is floored at 0, as in SetUpParam.
		if(mTotalResult < 0)
		{
			mTotalResult = 0;
		}
		
		// Only counts mTotalResultNow up; the labels show mTotalResult.
		if(mTotalResultNow < mTotalResult)
		{
			mTotalResultNow ++;
		}
		else{
			mTotalResult = mAttackResultNow
				-mDefenceResultNow
					+mTurnResultNow;
			
			if(mTotalResult < 0){
				mTotalResult = 0;
			}
		}

		mAttackEvaluation.text = mAttackResultNow.ToString();
		mDefenceEvaluation.text = "-" + mDefenceResultNow.ToString();
		mTurnEvaluation.text = mTurnResultNow.ToString();
		mTotalEvaluation.text = mTotalResult.ToString();

		// Once the final rank has shown, the row checks stop.
		if(!appearrank)
		{
			//ランク出してるーー
			for( int i = 0;i < 5;i++)
			{
				// Checks every row whose threshold the running total has reached.
				if(mTotalResult >= mrankbias[i])
				{
					// The spade animation plays for a row only the first time it is reached.
					if(!mgetrankItem[i])
					{
						AppearRankPanel(i);
						mgetrankItem[i] = true;
					}

					//一番下のでそろそろ飛ぶから
					if(!updatespeeddown && i == (mRank + 1))
					{
						// The slowdown starts 500 below the final rank's threshold when the row
						// under it is reached. For example, a final threshold of 2000 gives
						// AttenuationStart 1500.
						AttenuationStart = mrankbias[mRank] - 500;
						updatespeeddown =  true;
					}

					// Reaching the final rank's row plays the sound, shows the big rank sprite and
					// resets the speed.
					if(i == mRank){

						SystemBase<AudioManager2>.Instance.ReqSE("se_result_evaluate", null);

						AppearPlayRank();

						updatespeeddown = false;
						updatespeed = 60.0f;//元に戻しておく

						//ランク確定フラグ
						appearrank = true;
						break;
					}
				}
			}

		}

		//スコアのランク出ししたらしばらくストップしてから往なす
		if(mTotalResult == (mAttackResult - mDefenceResult + mTurnResult))
		{
			// When the total equals the full score, the count is complete and the rank display
			// begins.
			mStep = eStep.PLAYRANK_APPEAR;
			mStartTime = Time.time;
		}
	}

	//ランクアニメーション
	public void AppearPlayRank()
	{
		// Chooses the big rank sprite by the highest threshold the total reaches, with index 0
		// giving S.
		UISprite rankui = mRank_big.GetComponent<UISprite>();
		
		//ランチカラ出してる
		if(mTotalResult >= mrankbias[0])
		{
			// For example, thresholds 4000, 3000, 2000, 1000 and a total of 2500 give rank_big_B.
			rankui.spriteName = "rank_big_S";
		}
		else if(mTotalResult >= mrankbias[1])
		{
			rankui.spriteName = "rank_big_A";
		}
		else if(mTotalResult >= mrankbias[2])
		{
			rankui.spriteName = "rank_big_B";
		}
		else if(mTotalResult >= mrankbias[3])
		{
			rankui.spriteName = "rank_big_C";
		}
		else
		{
			rankui.spriteName = "rank_big_D";
		}
		
		mRank_big.SetActive(true);
		
	}

	public void UpdatePlayRank()
	{
	}

	/// <summary>
	/// Redraws the score labels every frame while the flow waits for a tap.
	/// </summary>
	public void UpdatePlayRankUpdate()
	{
		//ここにランクスペード出す　取得
		appearPlayResult();
	}

	//ポイント演出
	//消えてるランクパネルを出す
	private int AttenuationStart;	//加算を減速し始めるスコア
	/// <summary>
	/// Set in UpdateEvaluation when the row below the final rank is reached, and cleared when the
	/// final rank shows.
	/// </summary>
	private bool updatespeeddown = false;	//加算減速中か
	/// <summary>
	/// Stops UpdateEvaluation from showing the final rank more than once.
	/// </summary>
	private bool appearrank = false;	//ランク出す奴を連打防止

	//プレイリザルトを出す関数
	private void appearPlayResult()
	{//必要な物すべて出してる
		
		// Recomputes the total from the displayed counters, floors it at 0 and writes all four
		// labels.
		mTotalResult = mAttackResultNow
			-mDefenceResultNow
				+mTurnResultNow;

		if(mTotalResult < 0)
		{
			mTotalResult = 0;
		}

		mAttackEvaluation.text = mAttackResultNow.ToString();
		mDefenceEvaluation.text = "-" + mDefenceResultNow.ToString();
		mTurnEvaluation.text = mTurnResultNow.ToString();
		mTotalEvaluation.text = mTotalResult.ToString();

	}

	int mplayrankcounter;

	//ランク通過したんで確定
	//プレイランクの角度も決める
	//ランク変えたときのスペード出し用
	private void AppearRankPanel(int rank)
	{
		// Marks a rank row as reached: the clear icon is shown and the grey tint from PageUpdate
		// is removed. The spade animation plays only if the row is not yet marked, so callers must
		// call this before setting mgetrankItem.
		GameObject result = GameObject.Find("QuestResult/UILayer/Panel/QuestResultDialogController");
		GameObject grid = result.transform.Find("Page2/scroll_view/grid").gameObject;
		GameObject rankPanel = grid.transform.Find("item_"+ rank.ToString("D2")).gameObject;

		GameObject panelstate = rankPanel.transform.Find("list/icon_clear").gameObject;
		panelstate.SetActive(true);

		//達成してないランクポイントならランクのスペード演出
		if(!mgetrankItem[rank]){
			// Rows already earned before this play show as cleared without the spade animation.
			GameObject spade = rankPanel.transform.Find("anime_get/get").gameObject;
			Animator ani = spade.GetComponent<Animator>();
			ani.enabled = true;
		}

		GameObject rankitem = rankPanel.transform.Find("list/icon_rank").gameObject;
		UISprite itemsprite = rankitem.GetComponent<UISprite>();

		// Restores full colour over the grey tint applied in PageUpdate.
		itemsprite.color = new Color(1.0f,1.0f,1.0f,1.0f);
	}

	//スコアからランクを求める
	private int GetRank(int point)
	{
		// Returns the first row from index 0 to 3 whose threshold the point reaches, 5 for -1, and
		// 4 otherwise. With thresholds 4000, 3000, 2000, 1000, a point of 2500 gives 2 and a point
		// of 500 gives 4.
		for( int i = 0; i < 4; i++)
		{
			if(point >= mrankbias[i])
			{
				return i;
			}
		}
		if(point == -1)
		{
			return 5;
		}
		return 4;
	}

	public void UpdatePlayRankGetitem()
	{
	}

	//プレイランク　ここまで---------

	public void UpdateCheckRepeatBonus()
	{
		// Shows the repeat-clear bonus dialog if the result has one; otherwise it takes the same
		// friend or share branch that UpdateRepeatBonus uses after the bonus dialog closes.
		bool repcheck = false;
		if(mResult.repeatClear != null)
		{
			repcheck = true;
		}

		//リピートクリアボーナス
		if(repcheck)
		{
			// The step is set before the dialog opens, and UpdateRepeatBonus waits for the dialog
			// to close.
			mStep = eStep.REPEATBONUS;
			RepeatItemDialogController.setActive(mResult.repeatClear.category, mResult.repeatClear.count,mResult.repeatClear.itemId);
		}//フレンド
		else if(mIsMyFriend)
		{
			TransitionTwitter();
		}
		else
		{
			FriendRequestDialogController.setActive();
			mStep = eStep.FRIEND;
		}
	}
	
	public void UpdateRepeatBonus()
	{
		// Once the bonus dialog closes, friends go to the share page and everyone else gets the
		// friend request first.
		if(RepeatItemDialogController.IsClose())
		{
			if(mIsMyFriend)
			{
				TransitionTwitter();
			}
			else
			{
				FriendRequestDialogController.setActive();
				mStep = eStep.FRIEND;
			}
		}
	}

	public void SetActiveUI(bool isActive)
	{
		GameObject obj;
		// Shows or hides four parts of the main window by path; a part that is not found is
		// skipped.
		obj = mMainWindow.Find("stage_base").gameObject;
		if (obj != null)
		{
			obj.SetActive(isActive);
		}
		obj = mMainWindow.Find("coin_base").gameObject;
		if (obj != null)
		{
			obj.SetActive(isActive);
		}
		obj = mMainWindow.Find("exp_base").gameObject;
		if (obj != null)
		{
			obj.SetActive(isActive);
		}
		obj = mMainWindow.Find("get_card").gameObject;
		if (obj != null)
		{
			obj.SetActive(isActive);
		}
	}

	//＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
	// 自動合成
	//＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊
	private bool checkCombineMonsterJoin(int inventoryId)
	{
		// Looks for a combine pair for a just-revealed drop. Its copies gained in this quest are
		// found by removing the snapshot in base_mj from the reloaded list. A pre-quest card of
		// the same id is preferred as the base; otherwise another new copy is used. It returns
		// true after recording one pair.
		combine.Clear();
		List<MonsterJoin> sub_mj = new List<MonsterJoin>();

		// The reloaded list of owned monsters, which includes cards gained in this quest.
		var query = MonsterManager.JoinOfHaving(null, null, true).Where(c => c.trn != null);
		sub_mj.Clear();
		foreach(var element in query)
		{
			sub_mj.Add(element);
		}

		// Removing every card held before the quest, matched by userInventoryId, leaves only the
		// new cards.
		for(int i = 0; i < base_mj.Count; i++)
		{
			var targetElement = base_mj.ElementAt(i);
			sub_mj.RemoveAll(delegate(MonsterJoin c) {
				return c.trn.userInventoryId == targetElement.trn.userInventoryId;
			});
		}

		// Keeps only the new copies of this drop's id.
		sub_mj.RemoveAll(c => c.trn.inventoryId != inventoryId);

		for(int i = 0; i < sub_mj.Count; i++)
		{
			int new_inventoryId = sub_mj.ElementAt(i).trn.inventoryId;
			int new_userInventoryId = sub_mj.ElementAt(i).trn.userInventoryId;

			MstMonster monster = MonsterManager.getMonster(inventoryId.ToString());
			// Only normal card types are combined; the check uses the drop's master row, so it
			// gives the same answer for every copy.
			if(!UtilityGame.IsCardTypeNormal(monster.card_type)) continue;

			{//Masterカードを追加できるとき
				// The first pre-quest card with the same id becomes the base.
				int m_Idx = base_mj.FindIndex(c => FilterCombine(c, new_inventoryId));
				if(m_Idx >= 0){ 
					AutoCombineData add_data = new AutoCombineData();
					add_data.base_Idx = base_mj.ElementAt(m_Idx).trn.userInventoryId;
					// Level cap looked up by the base's limit-break count.
					int limit_cnt = ChrDefine.limitTable[base_mj.ElementAt(m_Idx).trn.limitbreakCount];

					// A base at its level cap whose skill is maxed, or whose chara_sp_s_id is
					// so_skill_none, cannot take the material, so this copy is skipped.
					if(base_mj.ElementAt(m_Idx).trn.level == limit_cnt &&
					   (int.Parse(base_mj.ElementAt(m_Idx).trn.skillLevel) == ChrDefine.MAXSKILLLEVEL ||
					    base_mj.ElementAt(m_Idx).mst.chara_sp_s_id == "so_skill_none"))
					{
						continue;
					}

					add_data.material_Idx = new_userInventoryId;
					combine.Add(add_data);
					// For example, owning uid 10 before the quest and getting uid 21 gives base 10
					// with material 21.
					return true;
				}
			}

			{//次に素材から追加できるとき
				// With no pre-quest base, the first new copy of the same id becomes the base, as
				// long as it is not the copy being placed.
				int m_Idx = sub_mj.FindIndex(c => FilterCombine(c, new_inventoryId));
				// For example, new copies 21 and 22 pair as base 21 and material 22 when copy 22
				// is checked.
				if(m_Idx >= 0 && sub_mj.ElementAt(m_Idx).trn.userInventoryId != new_userInventoryId){ 
					AutoCombineData add_data = new AutoCombineData();
					add_data.base_Idx = sub_mj.ElementAt(m_Idx).trn.userInventoryId;
					add_data.material_Idx = new_userInventoryId;
					combine.Add(add_data);
					return true;
				}
			}
		}
		// No pair leaves combine empty, and the flow shows the new-item animation instead.
		return false;
	}
	/// <summary>
	/// Matches a joined monster by inventoryId and rejects entries without a user record.
	/// </summary>
	public bool FilterCombine(MonsterJoin mj, int inventoryId)
	{
		if(mj.trn == null) return false;
		return  mj.trn.inventoryId == inventoryId;
	}
	/// <summary>
	/// One combine pair, both values being userInventoryId values.
	/// </summary>
	private class AutoCombineData
	{
		public int base_Idx {get; set;}
		public int material_Idx {get; set;}
	}

	/// <summary>
	/// 自動合成オブジェクト作成処理
	/// </summary>
	private void SetUpAutomatedSynthesis()
	{
		// Returns until all eight prefabs have been attached; INIT calls it again while
		// strengtheningResult is null.
		if (!IsReadyStrengtheningObj)
		{
			return;
		}

		// The view is parented to this object and starts hidden; AUTOSYNTHESIS_WAIT shows it.
		GameObject obj =  UnityEngine.Object.Instantiate(mUILayoutStrengtheningCard) as GameObject;
		SetParent(obj,this.transform);
		strengtheningResult = obj.AddComponent<MonsterStrengtheningResultQR>();
		strengtheningResult.SetView(false);
		strengtheningResult.SetReceiver(null);
		strengtheningResult.SetReceiverQuestResultDialog(this);
		strengtheningResult.CreateMessageObject(mUILayoutStrengtheningLevelup, mUILayoutStrengtheningGreat,mUILayoutStrengtheningSuccess,
		                                        mUILayoutStrengtheningRebirth, mUILayoutCombineSkillName, mUILayoutCombineLevelup,
		                                        mUILayoutCombineSkillup);

		// Setting the flag lets IsSetUpObjAllFinish become true.
		mbAutomatedSynthesisSetup = true;
	}

	/// <summary>
	/// ツイッターオブジェクト生成処理
	/// </summary>
	private void SetUpTwitter()
	{
		// Returns until the window prefab has been attached; INIT calls it again while
		// twitterDialog is null.
		if(!IsReadyTwitterObj)
		{
			return;
		}

		GameObject obj = UnityEngine.Object.Instantiate(mTwitterWindow) as GameObject;
		UIControllBase.SetParent(obj,this.transform.parent);
		// ClickTwitterButton looks the window up by this name.
		obj.name = "UI_layout_twitter";
		// Reuses a controller already on the prefab and adds one only if none is there.
		twitterDialog = obj.GetComponent<TwitterDialogController>();
		if(twitterDialog == null)
		{
			twitterDialog = obj.AddComponent<TwitterDialogController>();
		}
		// Initialized once, then hidden until the button is clicked.
		twitterDialog.Initialize();
		twitterDialog.gameObject.SetActive(false);

		mbTwitterSetup = true;
	}

	/// <summary>
	/// Request component added per combine in UpdateGetTresureEffectStandby, replacing the previous
	/// one.
	/// </summary>
	private LoadJsons_CombineInventory AutoCombineInventory;
	private CombineInventoryResult resultCombineInventory;
	/// <summary>
	/// Callback for the combine request. It stores the response for AUTOSYNTHESIS_WAIT, reloads the
	/// monster data and stamps the time that step's 1 s wait is measured from.
	/// </summary>
	private void OnCombineInventoryResult(CombineInventoryResult result)
	{
		resultCombineInventory = result;

		MonsterManager.Reload();

		mStartTime = Time.time;
		mStep = eStep.AUTOSYNTHESIS_WAIT;
	}

	// 結果を生成
	public class ResultData
	{
		// 取得したGET画面データ
		public MstMonster mstMonster;
		
		//新規かどうか
		public bool newFlag;

		// 何番しかもらってないのか
		public int inventoryId;

	}

	/// <summary>
	/// Big rank sprite found and hidden by PageUpdate, then shown by AppearPlayRank; it is set only
	/// after PageUpdate has run.
	/// </summary>
	private GameObject mRank_big;

	/// <summary>
	/// Snapshot of the owned monsters that have a user record; InitParam calls it before
	/// MonsterManager.Reload.
	/// </summary>
	private void ResultSetting()
	{
		var query = MonsterManager.JoinOfHaving(null, null, true).Where(c => c.trn != null);
		base_mj.Clear();
		foreach(var element in query)
		{
			base_mj.Add(element);;
		}
	}

	private void PageUpdate()
	{
		// Switches to Page2 and builds the five rank rows from the rank arrays: threshold, reward
		// icon, reward name and count. Rows not yet earned are greyed, and AppearRankPanel
		// restores them as they are reached.
		GameObject dest1 = GameObject.Find("QuestResult/UILayer/Panel/QuestResultDialogController/Page1");
		dest1.SetActive(false);
		GameObject result = GameObject.Find("QuestResult/UILayer/Panel/QuestResultDialogController");
		GameObject dest2 = result.transform.Find("Page2").gameObject;
		dest2.SetActive(true);

		//プレイランクスコア
		GameObject copyobj = result.transform.Find("Page2/scroll_view/grid/item_00").gameObject;
		GameObject grid = result.transform.Find("Page2/scroll_view/grid").gameObject;
		// The existing item_00 row is copied four times into item_01 to item_04, placed 120 apart
		// on y; AppearRankPanel finds the rows by these names.
		for( int i = 1; i <= 4; i++)
		{
			GameObject obj = UnityEngine.Object.Instantiate(copyobj) as GameObject;
			obj.name = "item_" + i.ToString("D2");
			obj.transform.parent = grid.transform;
			obj.transform.localPosition = new Vector3(0.0f, 120*i, 0.0f);
			obj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		}
		//ランクアニメだけ非表示
		mRank_big = result.transform.Find("Page2/total_base/rank_big").gameObject;
		mRank_big.SetActive(false);

		for( int i = 0; i < 5; i++)
		{
			//ランク構造
			GameObject item = grid.transform.Find("item_" + i.ToString("D2")).gameObject;
			//ランク　S,A,B,C,D
			GameObject rank = item.transform.Find("list/icon_rank").gameObject;
			UISprite Rank_num = rank.GetComponent<UISprite>();
			// Rank sprite by index, with row 0 as rank_S and row 4 as rank_D.
			Rank_num.spriteName = rankspritename[i];
			//スコア数
			GameObject point = item.transform.Find("list/Label_num").gameObject;
			UILabel point_num = point.GetComponent<UILabel>();
			// The threshold shown matches mrankbias at the same index.
			point_num.text = mrankbias[i].ToString();

			//アイテム名
			GameObject iteminfo = item.transform.Find("list/Label_item").gameObject;
			UILabel iteminfo_ui = iteminfo.GetComponent<UILabel>();



			//--------　アイテムタイプ　--------
			GameObject itemicon = item.transform.Find("list/icon_all").gameObject;
			itemicon.SetActive(true);

			// Shows the matching icon and name. Card rewards look up the master row and the
			// character atlas for the item id.
			switch(mrankitemkind[i])
			{
			case RankItem.COIN:
				GameObject coin_icon = itemicon.transform.Find("icon_coin").gameObject;
				coin_icon.SetActive(true);
				iteminfo_ui.text = "クレジット";
				break;
			case RankItem.FRIEND:
				GameObject friend_icon = itemicon.transform.Find("icon_friend").gameObject;
				friend_icon.SetActive(true);
				iteminfo_ui.text = "フレンドポイント";
				break;
			case RankItem.KORO:
				GameObject trade_icon = itemicon.transform.Find("icon_trade").gameObject;
				trade_icon.SetActive(true);
				iteminfo_ui.text = "ころスティック";
				break;
			case RankItem.JEM:
				GameObject jem_icon = itemicon.transform.Find("icon_jem").gameObject;
				jem_icon.SetActive(true);
				iteminfo_ui.text = "ジェム";

				break;
			case RankItem.OTHER:
				//アイテム名を表示
				MstMonster name = ISettingGetter<JsonData, MstMonster>.table(mrankitemID[i]);
				// An id with no master row gets an empty name.
				if(name != null){
					iteminfo_ui.text = name.name;
				}else{
					iteminfo_ui.text = string.Empty;
				}

				GameObject other_icon = itemicon.transform.Find("icon_other").gameObject;
				other_icon.SetActive(true);
				// The parsed id is padded to four digits, so item id 25 gives chara_0025.
				string tempname = "chara_" + (int.Parse(mrankitemID[i])).ToString("D4");
				UIAtlas atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mrankitemID[i]));

				//スプライト置く
				GameObject itemsprite = other_icon.transform.Find("icon_item").gameObject;
					//モンスター　状態表示
				itemsprite.SetActive(true);
				itemsprite.GetComponent<UISprite>().atlas = atlas;
				itemsprite.GetComponent<UISprite>().spriteName = tempname;
				break;
			}
			
			//アイテム　取得数量
			GameObject itemnum = item.transform.Find("list/Label_item_num").gameObject;
			// A count is shown only above 1, for example x3.
			if(mrankitemnumnum[i] > 1)
			{
				itemnum.GetComponent<UILabel>().text = "x" + mrankitemnumnum[i].ToString();
			}else{
				itemnum.GetComponent<UILabel>().text = string.Empty;
			}
			
			//まだ取ってないランクなら白黒
			if(!mgetrankItem[i])
			{
				// Grey tint and no clear icon mark a row as not yet earned.
				Rank_num.color = new Color(0.5f,0.5f,0.5f,1.0f);
				GameObject clearstate = item.transform.Find("list/icon_clear").gameObject;
				clearstate.SetActive(false);
			}
		}
		// EVALUATION measures its 1 s tap delay from this stamp.
		mStartTime = Time.time;
	}

	private void TransitionTwitter()
	{
		// Leaves Page2 for the share area, sets its message and brings Page1 back.
		GameObject result = GameObject.Find("QuestResultDialogController");
		GameObject dest1 = result.transform.Find("Page2").gameObject;
		dest1.SetActive(false);
		GameObject dest2 = result.transform.Find("twitter").gameObject;
		dest2.SetActive(true);
		GameObject label = dest2.transform.Find("Label_twitter").gameObject;
		label.GetComponent<UILabel>().text = Messages.get (LocationEntityBase<QuestResult>.getInstance().transform, "Twitter.Check");
		mStep = QuestResultDialogController.eStep.TWITTER;

		// Page1 comes back so the revealed cards show beside the share area.
		AppearPage1();

	}
	public void AppearPage1()
	{
		// Reactivates Page1 and redraws every drop card.
		GameObject result = GameObject.Find("QuestResultDialogController");
		GameObject dest1 = result.transform.Find("Page1").gameObject;
		// Page1 is activated first because GameObject.Find below cannot find objects inside an
		// inactive Page1.
		dest1.SetActive(true);
		
		if(mResult.commonDropList != null)
		{
			for( int i = 0; i < mResult.commonDropList.Length; i++)
			{
				AppearIcon( i );
				
				
				string graphName = "Item_" + i.ToString("D2") + "/anime_new/treasure_base";
				GameObject card = GameObject.Find(graphName);
				// Turns off the new-item animators that UpdateGetTresureEffectStandby turned on.
				card.GetComponent<Animator>().enabled = false;
			}
		}


	}

	private void AppearIcon( int i )
	{
		// Fills one card's sprites from the monster master; it needs the drop's id to be a table
		// key, which the filtering in InitParam ensures.
		Dictionary<string, MstMonster> table = ISettingGetter<JsonData, MstMonster>.GetAll();
		MstMonster p = table[mResult.commonDropList[i].inventoryId.ToString()];

		UISprite baseimage = mGetItemList[i].transform.Find("UI_parts_card/card_base").GetComponent<UISprite>();
		baseimage.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(mResult.commonDropList[i].inventoryId);
		// Id 123 gives chara_0123.
		baseimage.spriteName = string.Format("chara_{0:0000}", mResult.commonDropList[i].inventoryId);
		UISprite waku = mGetItemList[i].transform.Find("UI_parts_card/card_frame").GetComponent<UISprite>();
		if (MstDefinesGetter.GetCommon().attribute_sprite.ContainsKey(p.chara_element))
		{
			waku.spriteName = MstDefinesGetter.GetCommon().attribute_sprite[p.chara_element];
		}

		UISprite rare = mGetItemList[i].transform.Find("UI_parts_card/rare").GetComponent<UISprite>();
		// Rarity 3 gives rare_03.
		rare.spriteName = string.Format("rare_{0:00}", p.chara_rare);

		UISprite type = mGetItemList[i].transform.Find("UI_parts_card/type").GetComponent<UISprite>();
		if (MstDefinesGetter.GetCommon().card_type_sprite.ContainsKey(p.card_type))
		{
			type.spriteName = MstDefinesGetter.GetCommon().card_type_sprite[p.card_type];
		}
		//モンスター状態　NEW
		GameObject mod = mGetItemList[i].transform.Find("UI_parts_card/state_02").gameObject;
		// The NEW badge follows the drop's newFlag.
		if(mResult.commonDropList[i].newFlag)
		{
			mod.SetActive(true);
		}else{
			mod.SetActive(false);
		}

		UILabel itemNum = mGetItemList[i].transform.Find("UI_parts_card/Label").GetComponent<UILabel>();
		// InitGetItemData hides this label, so the value is not visible.
		itemNum.text = "1";

	}

	private void UpdateTwitter()
	{
	}
	
	private void JsonLoadComplete()
	{
		// Sends the flow to the boss atlas load.
		mStep = eStep.LOADBOSSATLAS;
	}

	public void HideItemBox()
	{
		// Lowers the unopened boxes to sorting order 0 so they draw behind dialogs and result
		// views; boxes already opened are left alone.
		string uiname = "QuestResult/UILayer/Panel/QuestResultDialogController/Page1/get_card/grid";
		GameObject grid = GameObject.Find(uiname);
		if(mResult.commonDropList != null && grid != null)
		{
			//まだ獲得していないアイテムのみ後ろに回す
			for(int i = mgetTresureCounter; i < mResult.commonDropList.Length; i++)
			{
				GameObject obj = mGetItemBoxList[i].transform.Find("item_00").gameObject;
				obj.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}
		}
	}

	/// <summary>
	/// Reverses HideItemBox by setting the unopened boxes back to 10.
	/// </summary>
	public void AppearItemBox()
	{
		string uiname = "QuestResult/UILayer/Panel/QuestResultDialogController/Page1/get_card/grid";
		GameObject grid = GameObject.Find(uiname);
		if(mResult.commonDropList != null && grid != null)
		{
			//まだ獲得していないアイテムのみ前に戻す
			for(int i = mgetTresureCounter; i < mResult.commonDropList.Length; i++)
			{
				GameObject obj = mGetItemBoxList[i].transform.Find("item_00").gameObject;
				obj.GetComponent<SpriteRenderer>().sortingOrder = 10;
			}
		}
	}

	void GoToNextItem()
	{
		// Closes the combine result: boxes come back to the front, the view is hidden, and the
		// flow moves on to the next box.
		AppearItemBox();

		strengtheningResult.SetView(false);

		// The counter is raised here, so HideItemBox and AppearItemBox skip the box just handled.
		mgetTresureCounter++;
		mStep = eStep.ITEMBOX_OPENSTANDBY;
	}


	/// <summary>
	/// Callback given to the new-card screen: it moves on to the next box, rebuilds Page1 and
	/// restores result_paper through its saved reference.
	/// </summary>
	void GotoBackFromNewGetCard()
	{
		mgetTresureCounter++;
		mStep = eStep.ITEMBOX_OPENSTANDBY;

		// AppearPlayRank is not involved; AppearPage1 reactivates Page1, which
		// UpdateGetTresureEffect hid.
		AppearPage1();
		AppearItemBox();
		result_paper.SetActive(true);

		// Restamps the time for the steps that come next.
		mStartTime = Time.time;
	}
}
