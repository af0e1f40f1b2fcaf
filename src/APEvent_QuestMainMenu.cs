/*
 * Handles the button and dialog events of the battle screen and builds and restores its suspend
 * data. Most handlers do no work of their own: they check flags on shared singletons, reached
 * through SystemBase<T>.Instance and LocationEntityBase<T>.getInstance(), and then pass the
 * request to a dialog or panel controller. GetBreakParamSaveData copies the live battle state into
 * a BreakParamSaveData. Event_SaveGame_Store stores that snapshot and reads it straight back into
 * BattleSystem. Game_Start starts a chain of queued actions that loads resources and branches on
 * whether a suspended game is being resumed. Every branch ends in GoToMainGame, which sets the
 * next game step.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Quest Main Menu attach prefab event container.
/// </summary>
public class APEvent_QuestMainMenu : AttachPrefabEvent_Base {

    [SerializeField]
    public static bool off_menu=false;

    public static int parameterCount = 1;

    /// <summary>
    /// The default gate counts events as active only while the pause toggle is off. Because the
    /// lambda reads the static field each time it runs, it always sees the current toggle value.
    /// </summary>
    private static readonly Func<bool> _isactive_default = () => !_Event_Button_Pause;
    private static Func<bool> _isactive = null;
    /// <summary>
    /// The getter is lazy, so assigning null restores the default gate on the next read.
    /// </summary>
    private static Func<bool> isactive { set { _isactive = value; } get { if (_isactive == null) _isactive = _isactive_default; return _isactive; } }
    /// <summary>
    /// This flag is static, so one pause state is shared by every instance. Event_Button_Pause
    /// flips it, and the default gate reads it.
    /// </summary>
    private static bool _Event_Button_Pause = false;
    public void startNextTurn()
    {
    }

    //--------------------------------------
    // スキル選択ダイアログ操作のハンドル
    //--------------------------------------

    public void Event_SkillDialog_Yes()
    {
        // The yes and no handlers forward to static controller methods, so the dialog state lives
        // in those controllers and not here.
        SkillDialogController.SkillActionYes();
    }
    public void Event_SkillDialog_No()
    {
        SkillDialogController.SkillActionNo();
    }
    
    //--------------------------------------
    // 攻撃選択ダイアログ操作のハンドル
    //--------------------------------------
    
    public void Event_BreakShotDialog_Yes()
    {
        // The break shot dialog answers are forwarded in the same way as the skill dialog answers.
        BreakShotDialogController.BreakShotActionYes();
    }
    
    public void Event_BreakShotDialog_No()
    {
        BreakShotDialogController.BreakShotActionNo();
    }

    //--------------------------------------
    // ステージメニューダイアログ操作のハンドル
    //--------------------------------------
    public void Event_BattleMenuDialog_Option()
    {
        BattleOptionDialogController.OpenWindow();
    }

    public void Event_BattleMenuDialog_Retire()
    {
        // The battle menu is closed first so that the retire confirmation takes its place. The
        // flag is raised before the dialog is built, so other code sees the retire dialog as open
        // from this point on.
        BattleMenuDialogController.CloseWindow();
        SystemBase<BattleSystem>.Instance.IsRetireDialogActive=true;//リタイアダイアログ表示フラグをたてる
        // The localized text must split on commas into at least four parts. Parts 0 and 1 are the
        // message lines, part 2 is the Yes label and part 3 is the No label. With fewer parts,
        // building the dictionary throws.
        string[] localize = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "ContinueDialogController.CheckRetire").Split(',');
        Dictionary<DialogController.selector, DialogController.Customize> custom = new Dictionary<DialogController.selector, DialogController.Customize>()
        {
            //リタイア=Yes
            {DialogController.selector.yes,new DialogController.Customize() { text = localize[2], action = () =>
                {
                    // Yes retires through BattleSystem, hides the dialog and only then clears the
                    // retire flag.
                    SystemBase<BattleSystem>.Instance.RetireFOr(1u);
                    DialogController.setActive(false);
                    SystemBase<BattleSystem>.Instance.IsRetireDialogActive=false;//リタイアダイアログ表示フラグを戻す
                }		                                                                                                         
            }},                                                                                                           
            //続ける=No                                                                                                      
            {DialogController.selector.no, new DialogController.Customize() { text = localize[3], action = () =>             
                {
                    //キャンセルなので何もせずダイアログを閉じる
                    BattleMenuDialogController.OpenWindow();
                    
                    //ダイアログ非表示
                    DialogController.setActive(false);
                    // On No, the battle menu is reopened before the confirmation is hidden. The
                    // dialog object is found by its scene path and used without a null check, so
                    // it must exist at that path. The collider mask is optional.
                    GameObject sysObj = GameObject.Find("BackGroundFrame/UISystem/Panel/:Add_window/DialogController");
                    sysObj.SetActive(false);
                    GameObject obj = GameObject.Find("BackGroundFrame/UISystem/Panel/ColliderMask");
                    if (obj != null) {
                        obj.SetActive(false);
                    }
                    
                    SystemBase<BattleSystem>.Instance.IsRetireDialogActive=false;//リタイアダイアログ表示フラグを戻す
                }		                                                                                                         
            }},                                                                                                           
        };                                                                                                                
        
        // Only the first two localized parts become the dialog body. Parts 2 and 3 were already
        // used as button labels.
        string[] messages = new string[2] { localize[0],localize[1] };
        DialogController.setActive(messages, custom);
    }

    public void Event_BattleMenuDialog_Continue()
    {
        // Continue only closes the battle menu window.
        BattleMenuDialogController.CloseWindow();
    }

    //--------------------------------------
    // ステージオプションダイアログ操作のハンドル
    //--------------------------------------
    public void Event_BattleOptionDialog_Close()
    {
        BattleOptionDialogController.CloseWindow();
    }

    //--------------------------------------
    // コンテニューダイアログ操作のハンドル
    //--------------------------------------

    public void Event_ContinueDialog_Yes()
    {
        ContinueDialogController.ContinueActionYes();
    }
    public void Event_ContinueDialog_No()
    {
        ContinueDialogController.ContinueActionNo();
    }

    protected override void PreAction()
    {
        base.PreAction();
    }

    protected override void PostAction()
    {
        base.PostAction();
    }

    protected override bool IsActive()
    {
        // The base class asks IsActive, and the answer comes from the static gate, so a single
        // setMethod_IsActive call affects every instance.
        return isactive();
    }
    
    public static void setMethod_IsActive(Func<bool> func)
    {
        // This overload installs any gate. Passing null falls back to the default on the next
        // read.
        isactive = func;
    }

    public static void setMethod_IsActive(bool bl)
    {
        // Passing true restores the pause-based default. Passing false installs a gate that always
        // returns false, which blocks events whatever the pause state is.
        if (bl) isactive = _isactive_default;
        else isactive = () => false;
    }

    private static bool m_character_pause=false;
    
    /// <summary>
    /// Event_Cutin_Pause inverts this flag on every call.
    /// </summary>
    private static bool m_cutin_pause=false;

    public static void Event_Character_Pause()
    {
    }

    public static void Reset()
    {
    }

    public void Event_Scene_Exit()
    {
        // The exit confirmation takes its text from Messages.get(transform). Confirming sets the
        // lobby as the next state and hides the dialog. Cancelling only hides the dialog.
        DialogController.setActive(Messages.get(transform), () =>
        {
            BackGroundFrame.next_state = new LLState_Lobby();
            DialogController.setActive(false);
        }, () =>
        {
            DialogController.setActive(false);
        });
    }
    
    void Event_Button_Pause()
    {
        // Each press flips the toggle and shows or hides the pause panel to match. While the
        // default gate is in place, a paused state also makes IsActive return false.
        _Event_Button_Pause = !_Event_Button_Pause;
        if (_Event_Button_Pause)
        {
            PausePanelController.getInstance().setActive(true);
        }
        else
        {
            PausePanelController.getInstance().setActive(false);
        }
    }

    //-------------------------------
    //    兵士リストボタンがおされた
    //-------------------------------

    public DeckCharacter AttachCharacter
    {
        set;
        get;
    }

    void Event_Select_CharIcon()
    {
        // AttachCharacter must be set before this runs, because its resource is read directly.
        Debug.Log("Event_Select_CharIcon as {0}", AttachCharacter.resource);
    }

    void Event_Select_CatchCharaAll()
    {
        Debug.Log("Event_Select_CatchCharaAll");
    }

    void Event_Select_Skill()//仮
    {
        Debug.Log("Event_Select_Skill");
    }

    void Event_Button_CurrentWave()
    {
        // The three wave buttons map to Reload, Next and Prev on the StepLoaderController
        // instance.
        StepLoaderController.instance.Reload();
    }

    public void Event_Button_NextWave()
    {
        StepLoaderController.instance.Next();
    }

    void Event_Button_PrevWave()
    {
        StepLoaderController.instance.Prev();
    }

    public static bool Is_Character_Pause
    {
         get
        {
            // This is a read-only view of m_character_pause.
            return m_character_pause;
        }
    }
    
    public static void Event_Cutin_Pause()
    {
        m_cutin_pause = !m_cutin_pause;
    }

    public static void StaticEvent_Button_Pause()
    {
    }

    void Event_Press_CharIcon01()
    {
        // A press is ignored unless BattleSystem currently accepts button input.
        if (!SystemBase<BattleSystem>.Instance.IsPushButtonOK())
        {
            return;
        }

        Debug.Log("Event_Press_CharIcon01");
    }

    void Event_Release_CharIcon01()
    {
    }

    void Event_Press_CharIcon02()
    {
    }

    void Event_Release_CharIcon02()
    {
        // Releasing icon 02 raises the entry maximum and releasing icon 03 raises the player base
        // scale. Each release of icon 04 adds 0.5 to the attack input time, so three releases add
        // 1.5.
        SystemBase<BattleSystem>.Instance.AddEntryMax();
    }

    void Event_Press_CharIcon03()
    {
    }

    void Event_Release_CharIcon03()
    {
        SystemBase<BattleSystem>.Instance.AddPlayerBaseScale();
    }

    void Event_Press_CharIcon04()
    {
    }

    void Event_Release_CharIcon04()
    {
        SystemBase<BattleSystem>.Instance.addAttackInputTime(0.5f);
    }

    //---------------------------------
    // ポーズメニューのボタン処理部//
    //---------------------------------

    void Event_Select_MenuButton()
    {
        // The menu opens only when button input is accepted, the game step is MAIN, and neither
        // the active skill window nor the assassination panel is showing.
        if (!SystemBase<BattleSystem>.Instance.IsPushButtonOK())
        {
            return;
        }
        
        if (SystemBase<BattleSystem>.Instance.GameStep != BattleSystem.eGSTEP.MAIN)
        {
            return;
        }

        Debug.Log("Event_Select_MenuButton");
        
        if (SystemBase<ActiveSkillController>.Instance.mIsActiveSkillWindow)
        {
            //アクティブスキルパネルが開いていたら
            return;
        }
        
        if (SystemBase<FeverPanelController>.Instance.mIsAssasinationPanel)
        {
            return;
        }

        if (SystemBase<BattleSystem>.Instance.GameStep == BattleSystem.eGSTEP.RETIRE)
        {
            //リタイア確認中なら何もしない
            return;
        }

        //ポーズじゃなかったら、ポーズ開始
        if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.GAME_PLAY)
        {
            // The pause menu opens only at sub step 1 of GAME_PLAY. It plays the accept sound,
            // opens the menu and then requests the pause, in that order.
            if (SystemBase<BattleSystem>.Instance.MainStepSub == 1)
            {
                SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
                BattleMenuDialogController.OpenWindow();
                SystemBase<BattleSystem>.Instance.ReqPause(true);
            }
        }
    }

    void Event_Select_SkillButton()
    {
        // Unlike the menu button, this handler does not check IsPushButtonOK or the MAIN game step
        // before its own checks.
        Debug.Log("Event_Select_SkillButton");

        if (SystemBase<ActiveSkillController>.Instance.mIsActiveSkillWindow)
        {
            //アクティブスキルのパネル表示中なら、スキル選択ダイアロゴは開かないようにしている
            return;
        }

        if (SystemBase<BattleSystem>.Instance.GameStep == BattleSystem.eGSTEP.RETIRE)
        {
            //リタイア確認中なら何もしない
            return;
        }

        //ﾎﾟｰｽﾞ解除状態
        if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.GAME_PLAY)
        {
            if (SystemBase<BattleSystem>.Instance.MainStepSub == 1)
            {
                // The skill menu also stays closed while the active skill controller still has
                // input wait time left.
                if (SystemBase<ActiveSkillController>.Instance.InputWaitTime > 0)
                {
                    return;
                }
                SkillMenuDialogController.OpenWindow();
                SystemBase<BattleSystem>.Instance.ReqPause(true);
            }
        }
    }

    public void Event_SkillMenuDialog_Close()
    {
        // The skill menu closes without the close sound effect.
        SkillMenuDialogController.CloseWindowNoSE();
    }

    //cs_21 アクティブスキルパネル開
    public void Open_ActiveSkillWindow_Leader()
    {
        // The leader panel is refused during the active skill input tutorial, during fever time
        // and while the assassination panel is open. Once it opens, the tutorial state is reset
        // with SetActiveSkillInputTutorial(0).
        if (SystemBase<BattleSystem>.Instance.GetActiveSkillInputTutorial())
        {
            return;
        }
        if (SystemBase<BattleSystem>.Instance.bFeverTime)
        {
            return;
        }
        if (SystemBase<FeverPanelController>.Instance.mIsAssasinationPanel)
        {
            return;
        }
        SystemBase<ActiveSkillController>.Instance.ReqInAnim(ActiveSkillController.ePanel.LEADER);
        SystemBase<BattleSystem>.Instance.SetActiveSkillInputTutorial(0);
    }

    ////cs_23 アクティブスキルパネル開
    public void Open_ActiveSkillWindow_Sub()
    {
        // The sub panel is blocked on the first tutorial stage, where the leader panel checks the
        // input tutorial instead. It also respects fever time and the assassination panel.
        if(LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
        {
            return;
        }
        if (SystemBase<BattleSystem>.Instance.bFeverTime)
        {
            return;
        }
        if (SystemBase<FeverPanelController>.Instance.mIsAssasinationPanel)
        {
            return;
        }
        SystemBase<ActiveSkillController>.Instance.ReqInAnim(ActiveSkillController.ePanel.SUB);
    }

    ////cs_24 アクティブスキルパネル開
    public void Open_ActiveSkillWindow_Friend()
    {
        // The friend panel has the same guards as the sub panel.
        if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
        {
            return;
        }
        if (SystemBase<BattleSystem>.Instance.bFeverTime)
        {
            return;
        }
        if (SystemBase<FeverPanelController>.Instance.mIsAssasinationPanel)
        {
            return;
        }
        SystemBase<ActiveSkillController>.Instance.ReqInAnim(ActiveSkillController.ePanel.FRIEND);
    }

    ////cs_21 アクティブスキル実行
    public void ActiveSkillExec()
    {
        // An active skill cannot run during fever time.
        if (SystemBase<BattleSystem>.Instance.bFeverTime)
        {
            return;
        }
        SystemBase<ActiveSkillController>.Instance.ActiveSkillExec();
    }

    ////アクティブスキルパネル閉
    public void Close_ActiveSkillWindow()
    {
        // On the first tutorial stage, closing the panel is ignored, so the panel stays open
        // there.
        if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
        {
            return;
        }
        SystemBase<ActiveSkillController>.Instance.ReqOutAnim();
    }
    
    //Grand暗殺パネル開
    void Open_AssassinationPanel()
    {
        // The assassination panel opens only during GAME_PLAY, and not while the active skill
        // window is open or an AC skill is executing. Opening it also moves the tutorial fever
        // button.
        if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.GAME_PLAY)
        {
            if(SystemBase<ActiveSkillController>.Instance.mIsActiveSkillWindow)
            {
                return;
            }
            if(SystemBase<BattleSystem>.Instance.mFlgExecACSkill)
            {
                return;
            }
            SystemBase<FeverPanelController>.Instance.ReqInAnim();
            SystemBase<BattleSystem>.Instance.MoveTutorialFeverButton();
        }
    }

    //Grand暗殺実行
    void AssassinationExec()
    {
        // Execution uses the same GAME_PLAY, skill window and AC skill guards as opening the
        // panel.
        if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.GAME_PLAY)
        {
            if (SystemBase<ActiveSkillController>.Instance.mIsActiveSkillWindow)
            {
                return;
            }
            if (SystemBase<BattleSystem>.Instance.mFlgExecACSkill)
            {
                return;
            }
            SystemBase<FeverPanelController>.Instance.AssasinationExec();
        }
    }

    //Grand暗殺パネル閉
    void Close_AssassinationPanel()
    {
        // Closing is ignored on the first tutorial stage and outside GAME_PLAY.
        if(LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
        {
            return;
        }
        if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.GAME_PLAY)
        {
            SystemBase<FeverPanelController>.Instance.ReqOutAnim();

        }
    }

    //cs_38 今は使ってない
    void Event_Select_Standby01()
    {
    }

    void Event_Select_Standby02()
    {
    }

    void Event_Select_Standby03()
    {
    }

    void Event_Select_Standby04()
    {
    }

    void Event_Select_Standby05()
    {
    }

    void Event_Select_Standby06()
    {
    }
    
    /// <summary>
    /// Builds the suspend snapshot. Character rosters are saved as indices into PlList1 and not as
    /// objects, and per character data goes into parallel arrays sized to PlList1 and EmList.
    /// </summary>
    static BreakParamSaveData GetBreakParamSaveData()
    {
        BreakParamSaveData data = new BreakParamSaveData();

        // The snapshot is stamped with the current save version.
        data.version = QuestSaveUtil.current_version;

        //セーブすべきクエストパラメータを保存する
        if (LocationEntityBase<Quest>.getInstance() != null)
        {
            // The map, part and quest ids are filled only when a Quest instance exists. Otherwise
            // they keep their default values.
            data.mapId = LocationEntityBase<Quest>.getInstance().categ_number;
            data.partId = LocationEntityBase<Quest>.getInstance().stage_number;
            data.questId = LocationEntityBase<Quest>.getInstance().stage_sub_number;
        }

        //クエストパラメータを再セット用情報を保存する
        data.reserve_category = APEvent_Lobby_Dungeon.reserve_category;
        data.reserve_page = APEvent_Lobby_Dungeon.reserve_page;
        data.reserve_spot = APEvent_Lobby_Dungeon.reserve_spot;

        // Exactly five score ranks are copied, so mScoreRank must hold at least five entries.
        data.ScoreRank = new int[5];

        for (int i = 0; i < 5; i++)
        {
            data.ScoreRank[i] = SystemBase<BattleSystem>.Instance.mScoreRank[i];
        }

        // firstGameStart is written only when the flag is true. Otherwise the field keeps its
        // default.
        if (SystemBase<BattleSystem>.Instance.mFirstGameStart == true)
        {
            data.firstGameStart = 1;
        }

        data.PLHitPoint = SystemBase<BattleSystem>.Instance.mPlayerHitPoint;
        data.PLFeverPoint = SystemBase<BattleSystem>.Instance.mFeverPoint;

        // Every player array gets one slot per PlList1 entry, and every roster index array gets
        // one slot per entry of its own list.
        data.AttackIdx = new int[SystemBase<BattleSystem>.Instance.PlAttackTeamList.Count];

        data.EntryIdx = new int[SystemBase<BattleSystem>.Instance.PlListEntry.Count];

        data.DeckIdx = new int[SystemBase<BattleSystem>.Instance.PlListDeck.Count];

        data.PlayerPosIdx = new int[SystemBase<BattleSystem>.Instance.PlList1.Count];

        data.PlayerPos = new Vector3[SystemBase<BattleSystem>.Instance.PlList1.Count];

        data.PlayerSPSkillKeepTurn = new int[SystemBase<BattleSystem>.Instance.PlList1.Count];

        data.PlayerLife = new int[SystemBase<BattleSystem>.Instance.PlList1.Count];

        data.PlayerIsUseSPSkill = new bool[SystemBase<BattleSystem>.Instance.PlList1.Count];

        data.PlayerCondition = new int[SystemBase<BattleSystem>.Instance.PlList1.Count];

        data.PlayerConditionTurn = new int[SystemBase<BattleSystem>.Instance.PlList1.Count];

        data.PlayerBufListArray = new List<BreakParamSaveData.CharaStatus>[SystemBase<BattleSystem>.Instance.PlList1.Count];

        // Each entry member is stored as the first PlList1 position holding that same character.
        // For example, with PlList1 = [A, B, C] and PlListEntry = [C, A], EntryIdx becomes [2, 0].
        for (int l = 0; l < SystemBase<BattleSystem>.Instance.PlListEntry.Count; l++)
        {
            for (int k = 0; k < SystemBase<BattleSystem>.Instance.PlList1.Count; k++)
            {
                if (SystemBase<BattleSystem>.Instance.PlListEntry[l] == SystemBase<BattleSystem>.Instance.PlList1[k])
                {
                    //該当するものが見つかった
                    data.EntryIdx[l] = k;
                    break;
                }
            }
        }

        // Deck members are mapped to PlList1 positions in the same way as entry members.
        for (int l = 0; l < SystemBase<BattleSystem>.Instance.PlListDeck.Count; l++)
        {
            for (int k = 0; k < SystemBase<BattleSystem>.Instance.PlList1.Count; k++)
            {
                if (SystemBase<BattleSystem>.Instance.PlListDeck[l] == SystemBase<BattleSystem>.Instance.PlList1[k])
                {
                    //該当するものが見つかった
                    data.DeckIdx[l] = k;
                    break;
                }
            }
        }

        data.AttackIdx = new int[SystemBase<BattleSystem>.Instance.PlAttackTeamList.Count];

        for (int l = 0; l < SystemBase<BattleSystem>.Instance.PlAttackTeamList.Count; l++)
        {
            for (int k = 0; k < SystemBase<BattleSystem>.Instance.PlList1.Count; k++)
            {
                if (SystemBase<BattleSystem>.Instance.PlAttackTeamList[l] == SystemBase<BattleSystem>.Instance.PlList1[k])
                {
                    //該当するものが見つかった
                    data.AttackIdx[l] = k;
                }
            }
        }


        //PlListEntry & PlAttackTeamListから該当するコントローラーを持つものを特定する

        for (int l = 0; l < SystemBase<BattleSystem>.Instance.PlList1.Count; l++)
        {
            AppCharacter target = SystemBase<BattleSystem>.Instance.PlList1[l];
            if (target == null)
            {
                continue;
            }

            // A value of -1 marks a character that is not in mvPlListEntry. Null PlList1 slots are
            // skipped, so all their per character values stay at the array defaults.
            data.PlayerPosIdx[l] = -1;
            for (int k = 0; k < SystemBase<BattleSystem>.Instance.mvPlListEntry.Count; k++)
            {
                if (SystemBase<BattleSystem>.Instance.mvPlListEntry[k] == target)//mvPlListEntry入れ替え時エラー回避
                {
                    data.PlayerPosIdx[l] = k;
                    break;
                }
            }

            data.PlayerPos[l] = target.transform.position;

            data.PlayerSPSkillKeepTurn[l] = target.SPSkillKeepTurn;

            data.PlayerLife[l] = target.Status.HitPoint;
            data.PlayerIsUseSPSkill[l] = target.mIsUseSPSkill;
            data.PlayerCondition[l] = (int)target.mCondition;
            data.PlayerConditionTurn[l] = target.CureTurn;

            // Buffs are copied into a new list for each character, with the enum stored as an int.
            // A character without buffs gets null in its slot and not an empty list.
            int count = target.mBufStatusList.Count;
            if (count > 0)
            {
                data.PlayerBufList = new List<BreakParamSaveData.CharaStatus>();
                foreach (AppCharacter.CharaStatus charaStatus in target.mBufStatusList)
                {
                    BreakParamSaveData.CharaStatus bCStatus = new BreakParamSaveData.CharaStatus();
                    bCStatus.mBufStatus = (int)charaStatus.mBufStatus;
                    bCStatus.mBufTurn = charaStatus.mBufTurn;
                    bCStatus.mBufRate = charaStatus.mRate;

                    data.PlayerBufList.Add(bCStatus);
                }
                data.PlayerBufListArray[l] = data.PlayerBufList;
            }
            else
            {
                data.PlayerBufListArray[l] = null;
            }
        }

        // The enemy arrays get one slot per EmList entry, and null enemies are skipped in the loop
        // below.
        data.EnemyPos = new Vector3[SystemBase<BattleSystem>.Instance.EmList.Count];

        data.EnemyDir = new Quaternion[SystemBase<BattleSystem>.Instance.EmList.Count];

        data.EnemyLife = new int[SystemBase<BattleSystem>.Instance.EmList.Count];

        data.EnemyAtkCount = new int[SystemBase<BattleSystem>.Instance.EmList.Count];

        data.EnemyCondition = new int[SystemBase<BattleSystem>.Instance.EmList.Count];

        data.EnemyConditionTurn = new int[SystemBase<BattleSystem>.Instance.EmList.Count];

        data.EnemyNowAIType = new int[SystemBase<BattleSystem>.Instance.EmList.Count];
        data.EnemyNowMoveType = new int[SystemBase<BattleSystem>.Instance.EmList.Count];
        data.EnemyNowAtkType = new int[SystemBase<BattleSystem>.Instance.EmList.Count];

        data.EnemyBufListArray = new List<BreakParamSaveData.CharaStatus>[SystemBase<BattleSystem>.Instance.EmList.Count];

        for (int l = 0; l < SystemBase<BattleSystem>.Instance.EmList.Count; l++)
        {
            AppCharacter em = SystemBase<BattleSystem>.Instance.EmList[l];
            if (em == null)
            {
                continue;
            }

            // Each enemy saves its position, rotation, hit points, attack turn count, condition,
            // cure turn and its current AI, move and attack types.
            data.EnemyPos[l] = em.transform.position;
            data.EnemyDir[l] = em.transform.rotation;

            data.EnemyLife[l] = em.Status.HitPoint;

            data.EnemyAtkCount[l] = em.mAtkTurn;

            //State
            data.EnemyCondition[l] = (int)em.mCondition;

            data.EnemyConditionTurn[l] = em.CureTurn;

            data.EnemyNowAIType[l] = em.mEnemyAIType; 
            data.EnemyNowMoveType[l] = em.mEnemyMoveType;
            data.EnemyNowAtkType[l] = em.mEnemyAttackType;

            int count = em.mBufStatusList.Count;
            if (count > 0)
            {
                data.EnemyBufList = new List<BreakParamSaveData.CharaStatus>();
                foreach (AppCharacter.CharaStatus charaStatus in em.mBufStatusList)
                {
                    BreakParamSaveData.CharaStatus bCStatus = new BreakParamSaveData.CharaStatus();
                    bCStatus.mBufStatus = (int)charaStatus.mBufStatus;
                    bCStatus.mBufTurn = charaStatus.mBufTurn;
                    bCStatus.mBufRate = charaStatus.mRate;

                    data.EnemyBufList.Add(bCStatus);
                }
                // Enemy buffs follow the same rule as player buffs: a new list per enemy, or null
                // when the enemy has none.
                data.EnemyBufListArray[l] = data.EnemyBufList;
            }
            else
            {
                data.EnemyBufListArray[l] = null;
            }
        }

        data.IsPlayBattle = SystemBase<BattleSystem>.Instance.IsPlayBattle;

        data.PlCtrlName = SystemBase<BattleSystem>.Instance.mPlChr1Name;

        data.PlTurnNum = SystemBase<BattleSystem>.Instance.PlTurnNum;

        data.AttackResult = SystemBase<BattleSystem>.Instance.AttackResult;
        data.DefenceResult = SystemBase<BattleSystem>.Instance.DefenceResult;
        data.TotalGivenDmg = SystemBase<BattleSystem>.Instance.TotalGivenDmg;
        data.TotalRecevDmg = SystemBase<BattleSystem>.Instance.TotalRecevDmg;

        // ドロップリストの保存
        data.KillEmDataNameList = new string[SystemBase<BattleSystem>.Instance.KillEmDataList.Count];
        // The kill list is flattened into four parallel arrays that share an index. Entry 2 of
        // KillEmDataList fills slot 2 of the name, money, treasure kind and dead wave arrays.
        data.KillEmDataMoneyList = new int[SystemBase<BattleSystem>.Instance.KillEmDataList.Count];
        data.KillEmDataTreasureKindList = new int[SystemBase<BattleSystem>.Instance.KillEmDataList.Count];
        data.KillEmDataDeadWaveList = new int[SystemBase<BattleSystem>.Instance.KillEmDataList.Count];

        for (int i = 0; i < SystemBase<BattleSystem>.Instance.KillEmDataList.Count; i++)
        {
            data.KillEmDataNameList[i] = SystemBase<BattleSystem>.Instance.KillEmDataList[i].Name;
            data.KillEmDataMoneyList[i] = SystemBase<BattleSystem>.Instance.KillEmDataList[i].Money;
            data.KillEmDataTreasureKindList[i] = (int)SystemBase<BattleSystem>.Instance.KillEmDataList[i].TreasureKind;
            data.KillEmDataDeadWaveList[i] = (int)SystemBase<BattleSystem>.Instance.KillEmDataList[i].DeadWave;
        }

        // The current wave and the battle random seed are saved together with the rest of the
        // state.
        data.WaveNum = SystemBase<EnemyControlSystem>.Instance.mWave;

        data.mRandomSeed = BattleSystem.mRandomSeed;

        return data;
    }
    
    public static void Event_SaveGame_FirstEntry_Store()
    {
        if( LocationEntityBase<Quest>.getInstance()==null ) return;
        if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() || LocationEntityBase<Quest>.getInstance().IsSecondTutorialStage())
        {
            Debug.Log("TutorialStage : No Save ---------------------");
            return;
        }
    }
    
    //ゲーム終了時に呼ばれるセーブ実行部(第一エントリー(親切丁寧)時)
    public static void Event_SaveGame_Store()
    {
        // Saving is skipped when no Quest exists and on both tutorial stages.
        if( LocationEntityBase<Quest>.getInstance()==null ) return;
        if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() || LocationEntityBase<Quest>.getInstance().IsSecondTutorialStage())
        {
            Debug.Log("TutorialStage : No Save ---------------------");
            return;
        }
        // Saving is also skipped in the NEWVSPREV game mode.
        if (LoaderSetting_Method.IS_GAMEMODE_NEWVSPREV) return; //おとり
        SaveGame saveGameInstance = LocationDefault<BackGroundFrame>.getSaveInstance();

        // The snapshot is stored first and then read back from the save, so BattleSystem is synced
        // with the data as it came out of storage and not with the in-memory object.
        saveGameInstance.Store<BreakParamSaveData>(GetBreakParamSaveData());

        Debug.Log("<color=#00ffff><<<<<saving...>>>>></color>");

        if (SystemBase<BattleSystem>.Instance!=null)
        {
            BreakParamSaveData data = saveGameInstance.Read<BreakParamSaveData>();
            SystemBase<BattleSystem>.Instance.SetSyncParamData(data);
        }
    }
    
    public static void FadeStart(bool b)
    {
        // The fader is looked up among the children of BackGroundFrame. If none is found, the call
        // does nothing.
        SimpleFader fader = LocationEntityBase<BackGroundFrame>.getInstance().GetComponentInChildren<SimpleFader>();
        if (fader == null) return;
        fader.FadeStart(b);
    }

    private static CameraStacksetting getCameraSettings(string order = "awake_order")
    {
        // The camera stack settings come from a table keyed by order name. Only the awake_order
        // and win_order keys are used here.
        return ISettingGetter<JsonData, CameraStacksetting>.table(order);
    }
    public static CameraStacksetting getAwakeCameraSettings()
    {
        return getCameraSettings("awake_order");
    }
    public static CameraStacksetting getWinCameraSettings()
    {
        return getCameraSettings("win_order");
    }

    #region loading
    /// <summary>
    /// The same token is passed to LoadBase by StartLoad and EndLoad, so both calls refer to the
    /// same loading request.
    /// </summary>
    private static object hundle = new object();

    public static void StartLoad()
    {
        LoadBase.isLoading(true, hundle);
    }
    public static void EndLoad()
    {
        LoadBase.isLoading(false, hundle);
    }
    #endregion

    /// <summary>
    /// The chain runs a, then BranchGame. On resume it continues with the quest data load,
    /// Loaded_GetQuestData, WaveLoadWait, SetupGauge and GoToMainGame. On a fresh start it
    /// continues with NormalStart, VSInfo and GoToMainGame. The actions are declared in reverse
    /// order because each lambda captures the action that follows it.
    /// </summary>
    public static void Game_Start()
    {
        Debug.Log("call Game_Start");
        // The loading state is raised here and lowered in VSInfo.
        StartLoad();
        
        //ロード準備
        Action GoToMainGame = new Action(() =>
        {
            Debug.Log("call Game_Start.GoToMainGame");
            //ゲームスタート
            if(!LoaderSetting_Method.IS_GAMEMODE_NEWVSPREV)
            {
                // On resume, the saved parameters are applied first. The battle music is then
                // picked by testing the boss flags of the enemies, and the game step is ordered to
                // INIT.
                if (SystemBase<BattleSystem>.Instance.IsBreakGame())
                {
                    //ゲーム途中から復帰時
                    SystemBase<BattleSystem>.Instance.ReflectionBreakGameParam();
                    // ボス敵がいるかどうか
                    bool bBos=false;
                    foreach(AppCharacter Char in SystemBase<BattleSystem>.Instance.EmList)
                    {
                        if( Char.IsBoss){
                            // A boss counts only when this bit test on its mChrF flags passes.
                            if( Utility.tstFLAG(Char.mChrF,0x20000000u) ) bBos=true;
                        }
                    }
                    if( bBos)
                    {
                        //ボスBGMに変更する
                        AudioManager2.Instance.ReqBGM("bgm_battle_02", true, null, null);
                        SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.INIT;
                    }
                    else
                    {
                        AudioManager2.Instance.ReqBGM("bgm_battle_01", true, null, null);
                        SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.INIT;
                    }
                }
                else
                {
                    //スコアランク設定
                    if( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
                    {
                    // The first tutorial stage uses fixed score ranks 0, 1000, 2000, 3000 and
                    // 4000. Other quests read five ranks from the RankSetting list of the quest
                    // start data.
                    for (int i = 0; i < 5; i++)
                    {
                        SystemBase<BattleSystem>.Instance.mScoreRank[i] = i * 1000;
                    }
                    }
                    else
                    {
                        for (int i = 0; i < 5; i++)
                        {
                        SystemBase<BattleSystem>.Instance.mScoreRank[i] = 
                           (int)LocationEntityBase<Quest>.getInstance().questtelegram.QuestStartResultData.QuestData["RankSetting"][i];
                        }
                    }

                    // A fresh start orders READY, while a resumed game orders INIT.
                    SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.READY;
                    //通常起動時
                }
            }
            else
            {
                //スコアランク設定
                for (int i = 0; i < 5; i++)
                {
                    // The NEWVSPREV mode always uses the fixed ranks 0 to 4000 and READY.
                    SystemBase<BattleSystem>.Instance.mScoreRank[i] = i * 1000;
                }
                SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.READY;
            }

            // The loader symbol goes back to the NORMAL type once the game step has been ordered.
            if (SystemBase<LoaderSymbolController>.Instance != null)
            {
                //タイプ戻す
                SystemBase<LoaderSymbolController>.Instance.UIType = LoaderSymbolController.eType.NORMAL;
            }
        });

        Action SetupGauge = new Action(() =>
        {
            Debug.Log("call Game_Start.SetupGauge");
            // Gauge, passive skill and panel setup happen here only for a resumed game, because
            // NormalStart performs the same setup itself. GoToMainGame is queued either way.
            if (SystemBase<BattleSystem>.Instance.IsBreakGame())
            {
                //ゲーム途中から復帰時
                SystemBase<BattleSystem>.Instance.SetupGaugeSet();
                SystemBase<BattleSystem>.Instance.SetUpPassiveSkill();
                SystemBase<BattleSystem>.Instance.ReflectionPassiveSkill();
                SystemBase<ActiveSkillController>.Instance.ActiveSkillPanelSetting();
            }
            QueboxCollection.Que.Add(new QueEntity_Default(GoToMainGame));
        });

        //ロード条件に一致するものをすべて特定する
        Action WaveLoadWait = new Action(() =>
        {
            Debug.Log("call Game_Start.WaveLoadWait");
            // Waits for both the Quest and the QuestMainMenu entities to finish their progress
            // before running SetupGauge.
            Utility.LocationProgressQue(new ILocationEntity[] { LocationEntityBase<Quest>.getInstance(), LocationEntityBase<QuestMainMenu>.getInstance() }, SetupGauge);
        });
        
        Action VSInfo = new Action(() =>
        {
            Debug.Log("call Game_Start.VSInfo");
            // The loading state is lowered before GoToMainGame is queued with an almost zero
            // delay.
            EndLoad();
            //ここから、ゲームの定型データに入る
            QueboxCollection.Que.Add(new QueEntity_Default(GoToMainGame), 0.0001f);
        });

        //通常開始時
        Action NormalStart = new Action(() =>
        {
            Debug.Log("call Game_Start.NormalStart");
            // A fresh start fades in, sets up the gauges, the passive skills and the active skill
            // panels, and sets up the VS info when that controller exists.
            FadeStart(true);
            SystemBase<BattleSystem>.Instance.SetupGaugeSet();
            SystemBase<BattleSystem>.Instance.SetUpPassiveSkill();
            SystemBase<BattleSystem>.Instance.ReflectionPassiveSkill();

            SystemBase<ActiveSkillController>.Instance.ActiveSkillPanelSetting();
            if (SystemBase<VSInfoControl>.Instance != null)
            {
                SystemBase<VSInfoControl>.Instance.SetUp();
            }

            // ボス敵がいるかどうか
            bool bBos=false;
            foreach(AppCharacter Char in SystemBase<BattleSystem>.Instance.EmList){
                if( Char.IsBoss){
                    if( Utility.tstFLAG(Char.mChrF,0x20000000u) ) bBos=true;
                }
            }

            if( bBos)
            {
                //ボスBGMに変更する
                AudioManager2.Instance.ReqBGM("bgm_battle_02", true, null, null);
            }
            else
            {
                // Without a boss, the battle music plays with a start jingle and a start sound is
                // queued 2.5 later. The boss music has neither. VSInfo is always queued 0.5 later.
                AudioManager2.Instance.ReqBGM("bgm_battle_01", true, "jingle_battle_01", null);
                System.Action act = new System.Action(() =>
                {
                    AudioManager2.Instance.ReqSE("se_mission_start", null);
                });
                QueboxCollection.Que.Add(new QueEntity_Default(act), 2.5f);
            }

            QueboxCollection.Que.Add(new QueEntity_Default(VSInfo), 0.5f);
        });
        
        //復帰かどうかによって分岐
        Action BranchGame = new Action(() =>
        {
            Debug.Log("call Game_Start.BranchGame");
            // The suspend data is read from the save and handed to BattleSystem before IsBreakGame
            // decides which branch to take.
            LocationEntityBase<QuestMainMenu>.getInstance().UnloadAssets();
            //ロードボタンから
            SaveGame saveGameInstance = LocationDefault<BackGroundFrame>.getSaveInstance();
            BreakParamSaveData data = saveGameInstance.Read<BreakParamSaveData>();
            SystemBase<BattleSystem>.Instance.SetBreakSaveData(data);

            //中断ボタンから
            if (SystemBase<BattleSystem>.Instance.IsBreakGame())
            {
                //PARAM 読み込み
                string key = LocationEntityBase<Quest>.getInstance().ToString() + LocationEntityBase<Quest>.getInstance().GetHashCode();
                // The queue box key combines the quest's string form and hash code. The check
                // passes once the quest data loader singleton exists and reports that it has
                // loaded.
                Func<bool> isLoadedCheck = () => (ILoadJsonUserDefault<JsonData_GetQuestDataDummy>.GetInstance() != null && ILoadJsonUserDefault<JsonData_GetQuestDataDummy>.GetInstance().isLoaded());
                Action Loaded_GetQuestData = () =>
                {
                    Debug.Log("GetQuestData : Action ------------------------------------------");
                    Dictionary<string, GetQuestDataResult> result = ISettingGetter<JsonData_GetQuestDataDummy, GetQuestDataResult>.GetAll();
                    // The entry keyed "0" must exist, or the lookup throws. The profile is the
                    // first owner profile entry, or null when there is none.
                    GetQuestDataResult result_single = result["0"];
                    LocationEntityBase<Quest>.getInstance().QuestInstanceID = result_single.instanceId;
                    Dictionary<string, UserProfile> dumpProvider = ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance().GetAll<UserProfile>();
                    LocationEntityBase<Quest>.getInstance().questtelegram.profile = (dumpProvider != null && dumpProvider.Count() > 0) ? dumpProvider.First().Value : null;
                    // The player and enemy lists are emptied before the step loader is reset to 1
                    // and reloaded, so the reload rebuilds them. WaveLoadWait follows 0.1 later.
                    SystemBase<BattleSystem>.Instance.PlList1.Clear();
                    SystemBase<BattleSystem>.Instance.EmList.Clear();
                    StepLoaderController.instance.dataclass.current = 1;
                    StepLoaderController.instance.Reload();
                    QueboxCollection.Que.Add(new QueEntity_Default(WaveLoadWait), 0.1f);
                };
                // Any existing quest data loader component is destroyed before a new one is added,
                // which leaves one loader to satisfy isLoadedCheck.
                if (LocationEntityBase<BackGroundFrame>.getInstance().gameObject.GetComponent<LoadJsons_GetQuestData>()) Destroy(LocationEntityBase<BackGroundFrame>.getInstance().gameObject.GetComponent<LoadJsons_GetQuestData>());
                LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<LoadJsons_GetQuestData>();
                QueboxCollection.createQueboxAndAddQue(key, isLoadedCheck, Loaded_GetQuestData);
            }
            else
            {
                // On a fresh start, the quest instance id comes from the quest start result,
                // except in NEWVSPREV mode and on the first tutorial stage.
                if (LoaderSetting_Method.IS_GAMEMODE_NEWVSPREV) { }	//おとり受け
                else if (!LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
                    LocationEntityBase<Quest>.getInstance().QuestInstanceID = LocationEntityBase<Quest>.getInstance().questtelegram.QuestStartResultData.instanceId;
                QueboxCollection.Que.Add(new QueEntity_Default(NormalStart), 0.01f);
            }
        });

        //波設定ファイルの読込みが終っていたら、戦闘リソースのロードを行う
        Action a = new Action(() =>
        {
            Debug.Log("call Game_Start.load_first");
            //リソースロード開始
            SystemBase<BattleResManager>.Instance.reqLoading(false);

            // This local key is built from the type's hash code and is separate from the static
            // loading token.
            string hundle = typeof(APEvent_QuestMainMenu).GetHashCode().ToString();
            Func<QueEntityStocker, bool> func = (QueEntityStocker q) =>
            {
                return SystemBase<BattleResManager>.Instance.IsFinishLoading;
            };
            // BranchGame runs once BattleResManager reports that loading has finished.
            Utility.ProgressQue(hundle, func, BranchGame);
        });
        // The chain starts synchronously, and all later steps run from the queue.
        a.Invoke();
    }

    #region 選択肢を出すアクション
    /// <summary>
    /// ﾕｰｻﾞｰｿｳｻテロップ発生予約設定
    /// </summary>
    /// <returns></returns>
    public static AttackMenusetting_Getter Event_Game_Player()
    {
        // Each telop wrapper passes an empty callback and returns the AttackMenusetting_Getter
        // that BattleSystem produces.
        Action action = new Action(() =>
        {
        });
        return SystemBase<BattleSystem>.Instance.TelopPlayer(action: action);
    }

    /// <summary>
    /// ｹﾞｰﾑｵｰﾊﾞｰﾃﾛｯﾌﾟ出力ｱｸｼｮﾝ
    /// </summary>
    public static AttackMenusetting_Getter Event_Game_Over()
    {
        Action action = new Action(() =>
        {
        });
        return SystemBase<BattleSystem>.Instance.TelopGameOver(action);
    }

    /// <summary>
    /// リタイアﾃﾛｯﾌﾟ出力ｱｸｼｮﾝ
    /// </summary>
    public static AttackMenusetting_Getter Event_Retire()
    {
        Action action = new Action(() =>
        {
        });
        return SystemBase<BattleSystem>.Instance.TelopRetire(action);
    }

    /// <summary>
    /// ゲームクリアテロップ出力アクション
    /// </summary>
    /// <returns></returns>
    public static AttackMenusetting_Getter Event_Game_Clear()
    {
        Action action = new Action(() =>
        {
        });
        return SystemBase<BattleSystem>.Instance.TelopGameClear(action);
    }

    public static AttackMenusetting_Getter Event_Game_Enemy()
    {
        Action action = new Action(() =>
        {
        });
        return SystemBase<BattleSystem>.Instance.TelopGameEnemy(action);
    }
        
    /// <summary>
    /// 敵出現テロップアクション
    /// </summary>
    /// <returns></returns>
    public static AttackMenusetting_Getter Event_AppearBoss()
    {
        Action action = new Action(() =>
        {
        });
        return SystemBase<BattleSystem>.Instance.TelopAppearBoss(action);
    }

    public static AttackMenusetting_Getter Event_VSInfo()
    {
        Action action = new Action(() =>
        {
        });
        return SystemBase<BattleSystem>.Instance.TelopVSInfo(action);
    }

    /// <summary>
    /// CutInテロップ発生予約設定
    /// </summary>
    /// <returns></returns>
    public static AttackMenusetting_Getter Event_CutIn(AppCharacter Chr)
    {
        Action action = new Action(() =>
        {
        });
        // The character is passed through to TelopCutIn unchanged.
        return SystemBase<BattleSystem>.Instance.TelopCutIn(action: action, Chr: Chr);
    }

    public static AttackMenusetting_Getter Event_CutInBreakShot()
    {
        Action action = new Action(() =>
        {
        });
        return SystemBase<BattleSystem>.Instance.TelopCutInBreakShot(action);
    }

    /// <summary>
    /// Wave数のCutInテロップ発生予約設定
    /// </summary>
    /// <returns></returns>
    public static AttackMenusetting_Getter Event_WaveCutIn()
    {
        Action action = new Action(() =>
        {
        });
        return SystemBase<BattleSystem>.Instance.TelopWaveCutIn(action);
    }
    #endregion

    #region ロード用のアクション設定
    /// <summary>
    /// 次のロードコレ発動
    /// </summary>
    public static void Event_Load_Next_Wave()
    {
        Action action = new Action(() =>
        {
        });
        // The next wave loads with an empty callback and a 0.5 argument.
        LocationEntityBase<QuestMainMenu>.getInstance().LoadNewWave(action, 0.5f);
    }
    #endregion
}
