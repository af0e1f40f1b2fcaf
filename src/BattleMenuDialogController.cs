/*
 * Drives the in-battle menu dialog, which lists party characters, enemies or team skills in one
 * scroll grid whose rows are named item_00, item_01 and so on, each row holding a chara, an enemy
 * and a skill_list child. setActive(true), reached through OpenWindow, pauses the battle, fills
 * the quest header and calls SetUpCharacter, which clones item_00 once to get enough rows and then
 * has SetUpPlayer, SetUpEnemy and SetUpSkillList write the BattleSystem lists into the rows. The
 * static mMode decides which of the three children each fill leaves visible. Update polls the
 * three tab-on objects every frame; when a tab other than the current mode's is on, it toggles the
 * children of every row, resets the scroll position and changes mMode. Nearly all state is static
 * and reached through mInstance, which Awake sets, and setActive returns at once while it is still
 * null.
 */
using UnityEngine;
using System;

/// <summary>
/// Derives from DialogController, whose inherited dialoginstance field Initialize hides; everything
/// else here works through static fields.
/// </summary>
public class BattleMenuDialogController : DialogController
{
    /// <summary>
    /// Set to true once SetUpCharacter has cloned the grid rows, so cloning happens only once;
    /// Awake clears it, so a newly awoken dialog clones rows into its own grid again.
    /// </summary>
    private static bool msetupitems = false;

    //現在の表示モード
    //表示はれるモードでウィンドウの内容が違う
    private enum MODE
    {
        PLAYER,      //プレイヤー情報が表示されるモード
        ENEMY,       //エネミー情報が表示されるモード
        COOPERATION  //協力スキルが表示されるモード
    }

    /// <summary>
    /// Update reads this to choose which tab switches to test, and the three SetUp methods read it
    /// to keep only the matching row child visible. Awake puts it back to PLAYER, but closing and
    /// reopening the window keeps the last mode.
    /// </summary>
    private static MODE mMode = MODE.PLAYER;

    //menuLayoutのゲームオブジェクト
    private static GameObject mUI_layout_HUD_menu = null;

    //プレイヤーON、エネミーON、協力ONの判断に使う
    //ウィンドウの各モードの左側のオンオフ判定に使う
    private static GameObject mPlayerON = null;
    /// <summary>
    /// Like mPlayerON, these are found lazily in Update and count as pressed while activeSelf is
    /// true; Awake does not clear them, but a destroyed object compares equal to null in Unity, so
    /// Update finds the new one.
    /// </summary>
    private static GameObject mEnemyON = null;
    private static GameObject mCooperationON = null;

    //協力スキルがno_Imageの状態の場合にHACKでセットする
    private Transform mLabelNot = null;

    /// <summary>
    /// 初期化時にウィンドウを最初にひらくかどうか
    /// </summary>
    private static bool mFlgFirstOpenWindow = false;

    /// <summary>
    /// Holds the quest_name label transform; it is looked up again on every setActive(true), and
    /// its child wave carries the wave counter.
    /// </summary>
    static Transform mQuestName = null;

    /// <summary>
    /// The single registered instance; Awake overwrites it, so the most recently awoken dialog
    /// receives all static calls.
    /// </summary>
    static BattleMenuDialogController mInstance = null;

    //Instanceを取得する
    public static BattleMenuDialogController getInstance()
    {
        // Returns null until an instance has run Awake.
        return mInstance;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        //Instanceを設定
        mInstance = this;

        // Because the flag is static, clearing it here makes the first SetUpCharacter after this
        // Awake clone rows into this instance's grid rather than counting on rows made for an
        // earlier instance.
        msetupitems = false;

        //デフォルトモードはプレイヤーモード
        mMode = MODE.PLAYER;
    }

    /// <summary>
    /// 初期値の設定
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // Each lookup below is repeated every frame until it succeeds; while the tab references
        // are still null, none of the mode switches can fire.
        if (mUI_layout_HUD_menu == null)
        {
            //SetActive(false)でナビゲートするとnullで返ってくる場合があるので、
            //ここで対策する
            mUI_layout_HUD_menu = GameObject.Find("BattleMenuDialogController/UI_layout_HUD_menu");
        }

        if ((mUI_layout_HUD_menu != null) && (mPlayerON == null))
        {
            // The path must exist under the layout: if Find returns null, reading .gameObject
            // throws, and the same holds for the two lookups below.
            mPlayerON = mUI_layout_HUD_menu.transform.Find("tab_cher/tub_window_on").gameObject;
        }

        if ((mUI_layout_HUD_menu != null) && (mEnemyON == null))
        {
            mEnemyON = mUI_layout_HUD_menu.transform.Find("tab_enemy/tub_window_on").gameObject;
        }

        if ((mUI_layout_HUD_menu != null) && (mCooperationON == null))
        {
            mCooperationON = mUI_layout_HUD_menu.transform.Find("tab_skill_list/tub_window_on").gameObject;
        }

        // Each switch is only tested from the other two modes, so a tab-on object that stays
        // active for the current mode does not fire again every frame; when several tabs read as
        // on, the enemy check runs first, then the player check, then the cooperation check.
        if ((mMode == MODE.PLAYER) || (mMode == MODE.COOPERATION))
        {
            //横ボタンのエネミーボタンを押されている場合は
            //エネミーモードに切り替える
            if ((mEnemyON != null) && (mEnemyON.activeSelf == true))
            {
                // The confirmation sound plays once per switch, before the rows are rewritten.
                SystemBase<AudioManager2>.Instance.ReqSE("se_decision", null);

                // The row count is the larger of the PlList1 and TeamSkillList counts, the same
                // maximum SetUpCharacter used when cloning; for example 12 characters and 3 skills
                // give rows item_00 to item_11.
                int pllist1num = SystemBase<BattleSystem>.Instance.PlList1.Count;
                int skilllistnum = SystemBase<BattleSystem>.Instance.TeamSkillList.Count;
                int allitemnum = 0;

                if (pllist1num > skilllistnum)
                {
                    allitemnum = pllist1num;
                }
                else
                {
                    allitemnum = skilllistnum;
                }

                //要素を一度off状態にしてからエネミーを表示する
                for (int i = 0; i < allitemnum; i++)
                {
                    // Row names use two-digit zero padding, so i = 7 looks up item_07; a row that
                    // does not exist makes this line throw.
                    GameObject itemobj = mUI_layout_HUD_menu.transform.Find("scroll View/grid/item_" + i.ToString("D2")).gameObject;

                    // The enemy panel is turned on only for rows backed by an EmEntryList entry,
                    // while chara and skill_list are turned off on every row; the row object's own
                    // active state is not changed here.
                    if (i < SystemBase<BattleSystem>.Instance.EmEntryList.Count)
                    {
                        GameObject entry_em = itemobj.transform.Find("enemy").gameObject;
                        entry_em.SetActive(true);
                    }

                    GameObject entry_ch = itemobj.transform.Find("chara").gameObject;
                    entry_ch.SetActive(false);

                    GameObject skilllistobj = itemobj.transform.Find("skill_list").gameObject;
                    skilllistobj.SetActive(false);
                }

                GameObject scrollviewobj = mUI_layout_HUD_menu.transform.Find("scroll View").gameObject;
                // ResetPosition moves the list back to its start, so the new content is seen from
                // the first row.
                scrollviewobj.GetComponent<UIScrollView>().ResetPosition();
                mMode = MODE.ENEMY;
                // Returning leaves the remaining tab checks for the next frame, so at most one
                // mode switch happens per frame.
                return;
            }
        }
        if ((mMode == MODE.ENEMY) || (mMode == MODE.COOPERATION))
        {
            //横ボタンのプレイヤーボタンを押されている場合は
            //プレイヤーモードに切り替える
            if ((mPlayerON != null) && (mPlayerON.activeSelf == true))
            {

                SystemBase<AudioManager2>.Instance.ReqSE("se_decision", null);

                int pl1num = SystemBase<BattleSystem>.Instance.PlList1.Count;
                int skillnum = SystemBase<BattleSystem>.Instance.TeamSkillList.Count;
                int allnum = 0;

                if (pl1num > skillnum)
                {
                    allnum = pl1num;
                }
                else
                {
                    allnum = skillnum;
                }

                //要素を一度off状態にしてからキャラクターを示す
                for (int i = 0; i < allnum; i++)
                {
                    GameObject itemobj = mUI_layout_HUD_menu.transform.Find("scroll View/grid/item_" + i.ToString("D2")).gameObject;
                    // Unlike the enemy switch, this reactivates every row, including rows that
                    // SetUpPlayer deactivated because they had no character.
                    itemobj.SetActive(true);

                    GameObject entryobj = itemobj.transform.Find("chara").gameObject;
                    entryobj.SetActive(true);

                    GameObject ementryobj = itemobj.transform.Find("enemy").gameObject;
                    ementryobj.SetActive(false);

                    GameObject skilllistobj = itemobj.transform.Find("skill_list").gameObject;
                    skilllistobj.SetActive(false);
                }

                GameObject scrollviewobj = mUI_layout_HUD_menu.transform.Find("scroll View").gameObject;
                scrollviewobj.GetComponent<UIScrollView>().ResetPosition();
                // mMode changes only after every row has been rewritten.
                mMode = MODE.PLAYER;
                return;
            }
        }
        if ((mMode == MODE.PLAYER) || (mMode == MODE.ENEMY))
        {
            //横ボタンの協力ボタンを押されている場合は
            //協力モードに切り替える
            if ((mCooperationON != null) && (mCooperationON.activeSelf == true))
            {

                SystemBase<AudioManager2>.Instance.ReqSE("se_decision", null);

                int pl1num = SystemBase<BattleSystem>.Instance.PlList1.Count;
                int skillnum = SystemBase<BattleSystem>.Instance.TeamSkillList.Count;
                int allnum = 0;

                if (pl1num > skillnum)
                {
                    allnum = pl1num;
                }
                else
                {
                    allnum = skillnum;
                }

                //要素を一度off状態にしてから利用可能な協力スキルを表示する
                for (int i = 0; i < allnum; i++)
                {
                    GameObject itemobj = mUI_layout_HUD_menu.transform.Find("scroll View/grid/item_" + i.ToString("D2")).gameObject;
                    itemobj.SetActive(true);

                    GameObject entryobj = itemobj.transform.Find("chara").gameObject;
                    entryobj.SetActive(false);

                    GameObject ementryobj = itemobj.transform.Find("enemy").gameObject;
                    ementryobj.SetActive(false);

                    GameObject skilllistobj = itemobj.transform.Find("skill_list").gameObject;

                    // Label_not is hidden on every row first, so the no-skill message only
                    // reappears through the zero-skill branch below.
                    GameObject labelnot = skilllistobj.transform.Find("Label_not").gameObject;
                    labelnot.SetActive(false);

                    // Only the first skillnum rows get a visible skill panel; with 3 skills and 12
                    // characters, rows 0 to 2 show skills and rows 3 to 11 stay active with all
                    // three children hidden.
                    if (i < skillnum)
                    {
                        skilllistobj.SetActive(true);
                    }
                    else
                    {
                        skilllistobj.SetActive(false);
                    }
                }

                //HACK
                //このモードに変更された時点でスキルの数がゼロだったら
                //スキルがない旨のTEXTを表示する
                if (skillnum == 0)
                {
                    // With no skills, the row count equals the character count, so the loop above
                    // has already run over item_00 when there is at least one character. Its skill
                    // panel is then reused to show only Label_not, holding the text Messages.get
                    // returns for the key CooperationSkills from the QuestMainMenu transform.
                    string skillslop = Messages.get(LocationEntityBase<QuestMainMenu>.getInstance().transform, "CooperationSkills");

                    //先頭のスキルリストを表示する
                    GameObject itemobj = mUI_layout_HUD_menu.transform.Find("scroll View/grid/item_00").gameObject;
                    itemobj.SetActive(true);

                    GameObject objskilllist = itemobj.transform.Find("skill_list").gameObject;
                    objskilllist.SetActive(true);

                    //各オブジェクトを見えなくしてlabel_notだけを表示する
                    GameObject objbackgraund = objskilllist.transform.Find("Background").gameObject;
                    objbackgraund.SetActive(false);

                    GameObject objcard = objskilllist.transform.Find("card").gameObject;
                    objcard.SetActive(false);

                    GameObject objskillbase = objskilllist.transform.Find("skill_base").gameObject;
                    objskillbase.SetActive(false);

                    GameObject objiconsilldok = objskilllist.transform.Find("icon_skill_ok").gameObject;
                    objiconsilldok.SetActive(false);

                    GameObject objlabelnot = objskilllist.transform.Find("Label_not").gameObject;
                    objlabelnot.SetActive(true);
                    objlabelnot.GetComponent<UILabel>().text = skillslop;
                }

                GameObject scrollviewobj = mUI_layout_HUD_menu.transform.Find("scroll View").gameObject;
                scrollviewobj.GetComponent<UIScrollView>().ResetPosition();
                // This is the last check, so no return is needed after the switch.
                mMode = MODE.COOPERATION;
            }
        }
    }

    /// <summary>
    /// Shows or hides the dialog and requests a battle pause that matches, so hiding also asks the
    /// battle to resume; on show it rewrites the header and refreshes every row from the current
    /// battle lists.
    /// </summary>
    public static void setActive(bool isActive)
    {
        if (mInstance == null)
        {
            return;
        }

        mInstance.gameObject.SetActive(isActive);

        SystemBase<BattleSystem>.Instance.ReqPause(isActive);

        if (isActive == true)
        {
            // Transform.Find also searches inactive children, and this runs after activation; a
            // missing quest_name child makes the next line throw.
            mQuestName = mInstance.gameObject.transform.Find("UI_layout_HUD_menu/quest_name");
            UILabel quest_name = mQuestName.GetComponent<UILabel>();
            quest_name.text = string.Format("{0}", LocationEntityBase<Quest>.getInstance().questtelegram.questName);
            UILabel Wave_name = mQuestName.Find("wave").GetComponent<UILabel>();
            // The wave label is the fixed prefix followed by mWave, a slash and mWaveMax plus one;
            // for example mWave 2 and mWaveMax 2 give the prefix followed by 2/3.
            Wave_name.text = string.Format("課題{0}/{1}", SystemBase<EnemyControlSystem>.Instance.mWave, SystemBase<EnemyControlSystem>.Instance.mWaveMax + 1);

            // Rows are refreshed on every open, so HP gauges, buffs and which team members are on
            // the field match the moment the menu opens.
            SetUpCharacter();
        }
    }

    public static void OpenWindow()
    {
        // IsSkillDialogActive guards against reopening: while it is true a second OpenWindow does
        // nothing; CloseWindow and CloseWindowNoSE clear it.
        if (SystemBase<BattleSystem>.Instance.IsSkillDialogActive == true)
        {
            return;
        }

        setActive(true);
        SystemBase<BattleSystem>.Instance.IsSkillDialogActive = true;

        SystemBase<BattleSystem>.Instance.ReqPause(true);
    }

    public static void CloseWindow()
    {
        // The accept sound plays before hiding; setActive(false) requests the resume, and clearing
        // the flag lets the next OpenWindow through.
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        setActive(false);
        SystemBase<BattleSystem>.Instance.IsSkillDialogActive = false;
    }

    public static void CloseWindowNoSE()
    {
        // Same steps as CloseWindow, without the sound.
        setActive(false);
        SystemBase<BattleSystem>.Instance.IsSkillDialogActive = false;
    }

    private void Initialize()
    {
        // Hides the object held in the dialoginstance field inherited from DialogController.
        dialoginstance.SetActive(false);
    }

    /////////////////////////////////////////////////////////////////////////////////

    public static void SetUpCharacter()
    {
        //プレイヤーの人数を取得する
        int playernum = SystemBase<BattleSystem>.Instance.PlList1.Count;
        // PlListEntry holds the characters on the field; SetUpPlayer shows them in the first rows
        // and fills the remaining rows, up to the PlList1 count, from PlListDeck.
        int playeractivenum = SystemBase<BattleSystem>.Instance.PlListEntry.Count;

        //エネミーの人数を取得する
        int enemynum = SystemBase<BattleSystem>.Instance.EmEntryList.Count;

        //スキルリストの数を取得する
        int skillnum = SystemBase<BattleSystem>.Instance.TeamSkillList.Count;

        //プレイヤー、エネミー、スキルリストのうちでもっとも数が多いものを格納する
        int allnum = 0;

        //初期化時にgridの中に不足分の複製を行う
        if (msetupitems == false)
        {
            // GameObject.Find only finds active objects, so this works because setActive has
            // activated the dialog before calling here; item_00 is the template every other row is
            // copied from.
            GameObject objgrid = GameObject.Find("BattleMenuDialogController/UI_layout_HUD_menu/scroll View/grid");
            GameObject objitem_00 = GameObject.Find("BattleMenuDialogController/UI_layout_HUD_menu/scroll View/grid/item_00");

            //プレイヤー、エネミー、スキルリストの内、I番目の数を求める
            //その数に対応するオブジェクトがあることを前提として処理をしていくので
            //数が一致しない場合は表示がおかしくなる
            if (playernum > skillnum)
            {
                allnum = playernum;
            }
            else
            {
                allnum = skillnum;
            }
            
            // Creates allnum minus one copies, because item_00 already exists, and stacks each
            // copy 240 units lower, so item_03 sits at y = -720. Enemies are not part of this
            // maximum, so SetUpEnemy needs EmEntryList to have no more entries than there are
            // rows.
            for (int i = 1; i < allnum; i++)
            {
                GameObject objmemberitemi = Instantiate(objitem_00) as GameObject;
                objmemberitemi.name = "item_" + i.ToString("D2");
                // Setting transform.parent keeps the world position and scale, so the local
                // position and a local scale of one are written afterwards to lay the copy out in
                // the grid.
                objmemberitemi.transform.parent = objgrid.transform;
                objmemberitemi.transform.localPosition = new Vector3(0, (-240) * i, 0);
                objmemberitemi.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            // On later calls this block is skipped and allnum stays 0, so SetUpPlayer hides
            // surplus rows only on the first call.
            msetupitems = true;
        }
        
        // Each fill writes its own child of every row and leaves it visible only when it matches
        // mMode; SetUpSkillList receives the PlList1 count as its row count.
        SetUpPlayer(playernum,playeractivenum,allnum);
        SetUpEnemy(enemynum,enemynum);
        SetUpSkillList(skillnum, playernum);
    }

    /// <summary>
    /// Fills the chara child of the first numofplayer rows: row i shows PlListEntry[i] while i is
    /// below numofactiveplayer and PlListDeck[i - numofactiveplayer] after that, so with 12
    /// characters and 6 on the field, row 8 shows PlListDeck[2].
    /// </summary>
    public static void SetUpPlayer(int numofplayer, int numofactiveplayer, int numofitem)
    {
        for (int i = 0; i < numofplayer; i++)
        {
            //表示していくオブジェクトを先にとる
            GameObject ObjTarget = GameObject.Find("BattleMenuDialogController/UI_layout_HUD_menu/scroll View/grid/item_" + i.ToString("D2"));

            // The chara panel is switched before it is filled and stays visible only in PLAYER
            // mode.
            GameObject objchara = ObjTarget.transform.Find("chara").gameObject;

            if (mMode == MODE.PLAYER)
            {
                objchara.SetActive(true);
            }
            else
            {
                objchara.SetActive(false);
            }
          
            GameObject objchara_window = ObjTarget.transform.Find("chara/window").gameObject;
            GameObject objchara_stand = ObjTarget.transform.Find("chara/stand").gameObject;
            string str_character = string.Empty;
            GameObject objchara_Label_name = ObjTarget.transform.Find("chara/Label_name").gameObject;
            string str_nametext = string.Empty;

            //属性は画像名から取得する
            GameObject objchara_Properties = ObjTarget.transform.Find("chara/Properties").gameObject;
            // Element and attack type start as NONE; a value with no matching branch further down
            // leaves the sprite name the row already had.
            ChrDefine.eElement prop_element = ChrDefine.eElement.NONE;

            //攻撃形式は画像名から取得する
            GameObject objchara_atktype = ObjTarget.transform.Find("chara/type").gameObject;
            ChrDefine.eAttackType prop_attacktype = ChrDefine.eAttackType.NONE;

            //レベルはLVの数自体を表示する
            GameObject objchara_LV_num = ObjTarget.transform.Find("chara/Lv_num").gameObject;
            string str_level = string.Empty;

            GameObject objchara_Label_USER = ObjTarget.transform.Find("chara/window/window_03/Label_user").gameObject;

            //攻撃はATKの数自体を表示する
            GameObject objchara_atk_num = ObjTarget.transform.Find("chara/attack_num").gameObject;
            string str_attack = string.Empty;

            //ターンはターンの数自体を表示する
            GameObject objchara_time_num = ObjTarget.transform.Find("chara/time_num").gameObject;
            string str_turn = string.Empty;

            GameObject objchara_Label_skill = ObjTarget.transform.Find("chara/Label_skill").gameObject;
            string str_skillname = string.Empty;
            GameObject objchara_Label_description = ObjTarget.transform.Find("chara/Label_description").gameObject;
            string str_explain_skill = string.Empty;

            //レアリティは数に応じて星アイコンの表示非表示を分けたいのでこのままとる
            GameObject[] objs_chara_star = new GameObject[5];
            // All five stars are turned off first and the first mRare of them are turned back on
            // later, so mRare must lie between 0 and 5.
            for (int j = 0; j < 5; j++)
            {
                objs_chara_star[j] = ObjTarget.transform.Find("chara/rarity/star_" + (j + 1).ToString("D2")).gameObject;
                objs_chara_star[j].SetActive(false);
            }

            //レアリティ数値
            int iRare = 0;

            //ユーザータイプはメインキャラ、友人キャラ、真友キャラであるかを表示する
            GameObject objchara_Label_usertype = ObjTarget.transform.Find("chara/Label_usertype").gameObject;

            //メイン
            AppCharacter mainChar = SystemBase<BattleSystem>.Instance.PlList1[9];
            //友達
            AppCharacter friendChar = SystemBase<BattleSystem>.Instance.PlList1[10];
            //真友
            AppCharacter trueFriendChar = SystemBase<BattleSystem>.Instance.PlList1[11];

            //キャラクターのステータス特殊状態
            GameObject objchara_status = ObjTarget.transform.Find("chara/status").gameObject;
            // Only the first entry of mBufStatusList is shown; with an empty list the status stays
            // NONE and the icon is hidden.
            ChrDefine.eStatus bufstatus = ChrDefine.eStatus.NONE;
            GameObject objchara_statuscount = ObjTarget.transform.Find("chara/status/count").gameObject;
            int buftarn = 0;

            //プレイヤーの人数がactiveの数未満だったら、無下げのアクティブで表示する
            //プレイヤプレイヤー数がアクティブの数以上だったらデッキの情報を表示する
            if (i < numofactiveplayer)
            {
                // Substring(6) drops the first six characters of ChrType, the length of the chara_
                // prefix that SetUpSkillList matches against, so chara_xxxx becomes xxxx; a
                // ChrType shorter than six characters throws.
                str_character = SystemBase<BattleSystem>.Instance.PlListEntry[i].ChrType.Substring(6);
                str_nametext = SystemBase<BattleSystem>.Instance.PlListEntry[i].mChrName;

                prop_element = SystemBase<BattleSystem>.Instance.PlListEntry[i].mElement;
                prop_attacktype = SystemBase<BattleSystem>.Instance.PlListEntry[i].mAttackType;

                // Two-digit padding: level 7 prints as 07, and a level of 100 or more prints all
                // its digits.
                str_level = SystemBase<BattleSystem>.Instance.PlListEntry[i].mLevel.ToString("D2");
                // Label_user is hidden for characters on the field and shown for deck characters
                // in the else branch.
                objchara_Label_USER.SetActive(false);

                // mAttack is cast to int before printing, so any fraction is dropped; mKillPower
                // feeds the turn label.
                str_attack = ((int)SystemBase<BattleSystem>.Instance.PlListEntry[i].mAttack).ToString();
                str_turn = SystemBase<BattleSystem>.Instance.PlListEntry[i].mKillPower.ToString();

                str_skillname = SystemBase<BattleSystem>.Instance.PlListEntry[i].mSPSkillName;
                str_explain_skill = SystemBase<BattleSystem>.Instance.PlListEntry[i].mSPSkillText;

                iRare = SystemBase<BattleSystem>.Instance.PlListEntry[i].mRare;

                // Characters are matched by == against the PlList1 entries at indexes 9, 10 and 11
                // read above, so PlList1 needs at least twelve entries or those reads throw; index
                // 9 gets the first tag text.
                if (SystemBase<BattleSystem>.Instance.PlListEntry[i] == mainChar)
                {
                    objchara_Label_usertype.GetComponent<UILabel>().text = "ストーリー";
                    objchara_Label_usertype.SetActive(true);
                }
                else if((SystemBase<BattleSystem>.Instance.PlListEntry[i] == friendChar) 
                     || (SystemBase<BattleSystem>.Instance.PlListEntry[i] == trueFriendChar) )
                {
                    // Indexes 10 and 11 get the second tag only when the quest's friend.type is 2;
                    // for any other value the tag is hidden.
                    if (LocationEntityBase<Quest>.getInstance().questtelegram.friend.type == 2)
                    {
                        //協力キャラ
                        objchara_Label_usertype.GetComponent<UILabel>().text = "フレンド";
                        objchara_Label_usertype.SetActive(true);
                    }else{
                        objchara_Label_usertype.SetActive(false);
                    }
                }
                else
                {
                    objchara_Label_usertype.SetActive(false);
                }

                if (SystemBase<BattleSystem>.Instance.PlListEntry[i].mBufStatusList.Count > 0)
                {
                    bufstatus = SystemBase<BattleSystem>.Instance.PlListEntry[i].mBufStatusList[0].mBufStatus;
                    buftarn = SystemBase<BattleSystem>.Instance.PlListEntry[i].mBufStatusList[0].mBufTurn;
                }
            }
            else
            {
                // The deck index is offset by the number of field characters, so PlListDeck must
                // hold at least numofplayer minus numofactiveplayer entries.
                str_character = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].ChrType.Substring(6);
                str_nametext = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mChrName;

                prop_element = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mElement;
                prop_attacktype = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mAttackType;

                str_level = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mLevel.ToString("D2");
                objchara_Label_USER.SetActive(true);

                str_attack = ((int)SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mAttack).ToString();
                str_turn = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mKillPower.ToString();

                str_skillname = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mSPSkillName;
                str_explain_skill = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mSPSkillText;

                iRare = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mRare;

                if (SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer] == mainChar)
                {
                    objchara_Label_usertype.GetComponent<UILabel>().text = "ストーリー";
                    objchara_Label_usertype.SetActive(true);
                }
                else if ((SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer] == friendChar) 
                      || (SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer] == trueFriendChar))
                {
                    if (LocationEntityBase<Quest>.getInstance().questtelegram.friend.type == 2)
                    {
                        //協力キャラ
                        objchara_Label_usertype.GetComponent<UILabel>().text = "フレンド";
                        objchara_Label_usertype.SetActive(true);
                    }else{
                        objchara_Label_usertype.SetActive(false);
                    }
                }
                else
                {
                    objchara_Label_usertype.SetActive(false);
                }

                if (SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mBufStatusList.Count > 0)
                {
                    bufstatus = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mBufStatusList[0].mBufStatus;
                    buftarn = SystemBase<BattleSystem>.Instance.PlListDeck[i - numofactiveplayer].mBufStatusList[0].mBufTurn;
                }
            }

            // The character's atlas is loaded by resource names built from the ChrType suffix, and
            // the stand sprite is set to stand_00 from it.
            UIAtlas atlasDialog = SystemBase<BattleResManager>.Instance.GetLoadResource("chara_" + str_character, "atlas_chara_" + str_character).GetComponent<UIAtlas>();

            objchara_stand.GetComponent<UISprite>().atlas = atlasDialog;
            objchara_stand.GetComponent<UISprite>().spriteName = "stand_00";
            objchara_Label_name.GetComponent<UILabel>().text = str_nametext;

            if (prop_element == ChrDefine.eElement.BODY)
            {
                objchara_Properties.GetComponent<UISprite>().spriteName = "type_body";
            }
            else if (prop_element == ChrDefine.eElement.SKILL)
            {
                objchara_Properties.GetComponent<UISprite>().spriteName = "type_trick";
            }
            else if (prop_element == ChrDefine.eElement.SPIRIT)
            {
                objchara_Properties.GetComponent<UISprite>().spriteName = "type_heart";
            }

            if (prop_attacktype == ChrDefine.eAttackType.BOMB)
            {
                objchara_atktype.GetComponent<UISprite>().spriteName = "type_bomb";
            }
            else if (prop_attacktype == ChrDefine.eAttackType.GUN)
            {
                objchara_atktype.GetComponent<UISprite>().spriteName = "type_gun";
            }
            else if (prop_attacktype == ChrDefine.eAttackType.HEAL)
            {
                objchara_atktype.GetComponent<UISprite>().spriteName = "type_recovery";
            }
            else if (prop_attacktype == ChrDefine.eAttackType.KNIFE)
            {
                objchara_atktype.GetComponent<UISprite>().spriteName = "type_knife";
            }
            else if (prop_attacktype == ChrDefine.eAttackType.TRAP)
            {
                objchara_atktype.GetComponent<UISprite>().spriteName = "type_trap";
            }


            objchara_LV_num.GetComponent<UILabel>().text = str_level;
            objchara_atk_num.GetComponent<UILabel>().text = str_attack;


            objchara_time_num.GetComponent<UILabel>().text = str_turn;
            objchara_Label_skill.GetComponent<UILabel>().text = str_skillname;
            objchara_Label_description.GetComponent<UILabel>().text = str_explain_skill;

            // Stars from index 0 to mRare minus one are shown, so mRare 3 shows star_01 to
            // star_03.
            for (int j = 0; j < iRare; j++)
            {
                objs_chara_star[j].SetActive(true);
            }


            // Only ATK_UP, ATK_DOWN and SPEED_DOWN have icons; any other status, NONE included,
            // hides both the icon and its turn count.
            if (bufstatus == ChrDefine.eStatus.ATK_UP)
            {
                objchara_status.SetActive(true);
                objchara_statuscount.SetActive(true);

                objchara_status.GetComponent<UISprite>().spriteName = "status_up_attack";
                objchara_statuscount.GetComponent<UILabel>().text = buftarn.ToString();
            }
            else if (bufstatus == ChrDefine.eStatus.ATK_DOWN)
            {
                objchara_status.SetActive(true);
                objchara_statuscount.SetActive(true);

                objchara_status.GetComponent<UISprite>().spriteName = "status_down_attack";
                objchara_statuscount.GetComponent<UILabel>().text = buftarn.ToString();
            }
            else if (bufstatus == ChrDefine.eStatus.SPEED_DOWN)
            {
                objchara_status.SetActive(true);
                objchara_statuscount.SetActive(true);

                objchara_status.GetComponent<UISprite>().spriteName = "status_down_speed";
                objchara_statuscount.GetComponent<UILabel>().text = buftarn.ToString();
            }
            else  //無しの場合
            {
                objchara_statuscount.SetActive(false);
                objchara_status.SetActive(false);
            }

            // Rows from item_06 onward are tinted to half brightness, with the user-type label
            // given its own darker tint; the test uses the row index, not numofactiveplayer.
            if (i > 5)
            {
                objchara_window.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
                objchara_stand.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
                objchara_atktype.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
                objchara_Properties.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
                for (int j = 0; j < 5; j++)
                {
                    objs_chara_star[j].GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
                }
                objchara_LV_num.GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
                objchara_Label_usertype.GetComponent<UILabel>().color = new Color(0.5f, 0.0f, 0.34f);
                objchara_Label_usertype.GetComponent<UILabel>().effectColor = new Color(0.5f, 0.5f, 0.5f);
                objchara_atk_num.GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
                objchara_time_num.GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
                objchara_Label_skill.GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
                objchara_Label_description.GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
                objchara_Label_name.GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
                objchara_status.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
                objchara_statuscount.GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
            }
        }

        //gridに入っているプレイヤー数が要素数に一致しない場合は非表示にしていく
        if (numofitem > numofplayer)
        {
            // numofitem is only non-zero on the first SetUpCharacter call, so rows are hidden here
            // only when team skills outnumber characters at that point; 4 characters and 6 skills
            // deactivate item_04 and item_05, which Update's player and cooperation switches
            // reactivate.
            for (int i = numofplayer; i < numofitem; i++)
            {
                // GameObject.Find only finds active objects, so a row that is already inactive
                // would come back null here.
                GameObject ObjTarget = GameObject.Find("BattleMenuDialogController/UI_layout_HUD_menu/scroll View/grid/item_" + i.ToString("D2"));
                ObjTarget.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Fills the enemy child of the first numofenemy rows from EmEntryList, looking rows up through
    /// mInstance's transform, which also reaches inactive rows; the enemy panel stays visible only
    /// in ENEMY mode.
    /// </summary>
    public static void SetUpEnemy(int numofenemy, int numofitem)
    {
        int allitemnum = 0;

        for (int i = 0; i < numofenemy; i++)
        {
            GameObject ObjTarget = mInstance.transform.Find("UI_layout_HUD_menu/scroll View/grid/item_" + i.ToString("D2")).gameObject;
            GameObject objenemy = ObjTarget.transform.Find("enemy").gameObject;

            if(mMode == MODE.ENEMY)
            {
                objenemy.SetActive(true);
            }
            else
            {
                objenemy.SetActive(false);
            }

            AppCharacter enmycharacter = SystemBase<BattleSystem>.Instance.EmEntryList[i];

            Transform Label_name_enemy = ObjTarget.transform.Find("enemy/Label_name_enemy");
            Label_name_enemy.GetComponent<UILabel>().text = enmycharacter.mChrName;

            Transform Properties_enemy = ObjTarget.transform.Find("enemy/Properties_enemy");
            ChrDefine.eElement prop_element = enmycharacter.mElement;

            // Enemy element icons use their own sprite names, separate from the character ones,
            // and an element without a branch keeps the old sprite.
            if (prop_element == ChrDefine.eElement.BODY)
            {
                Properties_enemy.GetComponent<UISprite>().spriteName = "Properties_tai";
            }
            else if (prop_element == ChrDefine.eElement.SKILL)
            {
                Properties_enemy.GetComponent<UISprite>().spriteName = "Properties_gi";
            }
            else if (prop_element == ChrDefine.eElement.SPIRIT)
            {
                Properties_enemy.GetComponent<UISprite>().spriteName = "Properties_sin";
            }

            // The HP fraction is clamped to 0..1 before it fills the gauge, so 150 of 600 HP gives
            // 0.25; with HitPointMax 0 a positive HP gives infinity, clamped to 1, while 0 HP
            // gives NaN, which both comparisons let through.
            float hprate = (float)(enmycharacter.Status.HitPoint) / (float)(enmycharacter.Status.HitPointMax);

            BattleSystem.RoundDown(hprate);

            if (hprate > 1f)
            {
                hprate = 1f;
            }

            if (hprate < 0f)
            {
                hprate = 0f;
            }

            Transform Gauge_base = ObjTarget.transform.Find("enemy/gauge_base");

            //HPゲージをセットする
            if (Gauge_base)
            {
                // The enclosing test uses Unity's object-to-bool check, so a missing gauge_base
                // skips the gauge; the front and back gauges get the same element colour and fill.
                UISprite objHPGauge = Gauge_base.Find("hp_gauge_02").GetComponent<UISprite>();
                if (objHPGauge)
                {
                    objHPGauge.color = ChrDefine.GetPropertyColor(enmycharacter.mElement);
                    objHPGauge.fillAmount = hprate;
                }

                UISprite objHPGaugeBack = Gauge_base.Find("hp_gauge_03").GetComponent<UISprite>();
                if (objHPGaugeBack)
                {
                    objHPGaugeBack.color = ChrDefine.GetPropertyColor(enmycharacter.mElement);
                    objHPGaugeBack.fillAmount = hprate;
                }
            }

            Transform turn_num = ObjTarget.transform.Find("enemy/turn_base_01/turn_num");
            int turnnum = enmycharacter.mAtkTurn;
            turn_num.GetComponent<UILabel>().text = turnnum.ToString();

            Transform Label_skill_enemy = ObjTarget.transform.Find("enemy/Label_skill_enemy");
            Label_skill_enemy.GetComponent<UILabel>().text = enmycharacter.mSPSkillName;

            Transform Label_description_enemy = ObjTarget.transform.Find("enemy/Label_description_enemy");
            Label_description_enemy.GetComponent<UILabel>().text = enmycharacter.mSPSkillText;

            Transform stand_enemy = ObjTarget.transform.Find("enemy/Sprite/stand_enemy");

            // The portrait comes from the enemy's battle object: the sprite on its anim/r_pause
            // SpriteRenderer and that child's local scale are copied onto stand_enemy, and a
            // missing child makes the next line throw.
            Transform enemy_pause = enmycharacter.transform.Find("anim/r_pause");

            Sprite targetSprite = enemy_pause.GetComponent<SpriteRenderer>().sprite;
            // An existing UI2DSprite is reused and one is added only when none is found, so
            // reopening the menu does not stack components; MakePixelPerfect sizes the widget to
            // the sprite before the scale is copied.
            UI2DSprite target2dSprite = stand_enemy.GetComponent<UI2DSprite>() ??
                              stand_enemy.gameObject.AddComponent<UI2DSprite>();

            target2dSprite.sprite2D = targetSprite;
            if (target2dSprite != null)
            {
                target2dSprite.MakePixelPerfect();
            }

            stand_enemy.transform.localScale = enemy_pause.transform.localScale;


            Transform status_enemy = ObjTarget.transform.Find("enemy/status_enemy");
            Transform count = status_enemy.transform.Find("count");

            // Only the first buff is shown; a status outside the three cases keeps the previous
            // sprite name but still shows the icon and its count.
            if (enmycharacter.mBufStatusList.Count > 0)
            {
                status_enemy.gameObject.SetActive(true);
                count.gameObject.SetActive(true);

                switch (enmycharacter.mBufStatusList[0].mBufStatus)
                {

                    case ChrDefine.eStatus.ATK_UP:
                        status_enemy.GetComponent<UISprite>().spriteName = "status_up_attack";
                        break;
                    case ChrDefine.eStatus.ATK_DOWN:
                        status_enemy.GetComponent<UISprite>().spriteName = "status_down_attack";
                        break;
                    case ChrDefine.eStatus.SPEED_DOWN:
                        status_enemy.GetComponent<UISprite>().spriteName = "status_down_speed";
                        break;
                }

                count.GetComponent<UILabel>().text = enmycharacter.mBufStatusList[0].mBufTurn.ToString();
            }
            else
            {

                status_enemy.gameObject.SetActive(false);
                count.gameObject.SetActive(false);
            }
        }

        //numofitemが現在のenemyの数より大きい場合で、さらにプレイヤーのみの数でもない場合
        //差異の部分を非表示にする。残りがスキルでもないのでそのまま非表示にする


        int pllist1num = SystemBase<BattleSystem>.Instance.PlList1.Count;
        int skilllistnum = SystemBase<BattleSystem>.Instance.TeamSkillList.Count;

        allitemnum = 0;

        //数が少ない方が非表示部分となるのでallnumを数が多い数で初期化
        if (pllist1num > skilllistnum)
        {
            allitemnum = pllist1num;
        }
        else
        {
            allitemnum = skilllistnum;
        }

        // After filling, the enemy panel is turned off on every row from numofenemy up to the
        // larger of the PlList1 and TeamSkillList counts, so rows beyond the enemy list show no
        // leftover enemy.
        for (int i = 0; i < allitemnum; i++)
        {
            GameObject ObjTarget = mInstance.transform.Find("UI_layout_HUD_menu/scroll View/grid/item_" + i.ToString("D2")).gameObject;
            GameObject objenemy = ObjTarget.transform.Find("enemy").gameObject;

            if (i >= numofenemy)
            {
                objenemy.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Fills the skill_list child of the first numofskill rows from TeamSkillList; numofitem is the
    /// character count, so the rows after the last skill, up to that count, get their skill panel
    /// hidden. QuestMainMenu must be an active object, since the icon lookups start from it.
    /// </summary>
    public static void SetUpSkillList(int numofskill, int numofitem)
    {
        //オブジェクトを持ってくる
        GameObject mainnavi = GameObject.Find("QuestMainMenu");

        for (int i = 0; i < numofskill; i++)
        {
            //表示していくオブジェクトを先にとる
            GameObject ObjTarget = mInstance.transform.Find("UI_layout_HUD_menu/scroll View/grid/item_" + i.ToString("D2")).gameObject;
            GameObject objskill = ObjTarget.transform.Find("skill_list").gameObject;

            //まずは場所だけ切り替える
            if (mMode == MODE.COOPERATION)
            {
                objskill.SetActive(true);
            }
            else
            {
                objskill.SetActive(false);
            }

            // team_skill_chara_id holds three four-character ids separated by one character each,
            // read at offsets 0, 5 and 10; aaaa_bbbb_cccc gives aaaa, bbbb and cccc, so the string
            // needs at least 14 characters.
            string str_skill_team_id = SystemBase<BattleSystem>.Instance.TeamSkillList[i].team_skill_chara_id;

            // Starts true and becomes false when any of the three members is not among the
            // characters on the field; it then decides whether icon_skill_ok is shown.
            bool isNotNotConsumption = true;

            for (int j = 0; j < 3; j++)
            {
                string str_skill_character = str_skill_team_id.Substring(5 * j, 4);

                GameObject Objcard = objskill.transform.Find("card/card_" + (j + 1).ToString("D2")).gameObject;

                UIAtlas atlasDialog = SystemBase<BattleResManager>.Instance.GetLoadResource("chara_" + str_skill_character, "atlas_chara_" + str_skill_character).GetComponent<UIAtlas>();

                Objcard.GetComponent<UISprite>().atlas = atlasDialog;
                Objcard.GetComponent<UISprite>().spriteName = "medal_00";

                UIWidget targetwidget = Objcard.GetComponent<UIWidget>();

                // 判断chara_ を合わせて名前を合わせることを行うが
                // 未来的に変更になった場合は修正要
                for (int k = 0; k < SystemBase<BattleSystem>.Instance.PlListEntry.Count; k++)
                {
                    // A card stays white when some field character's ChrType equals chara_ plus
                    // the id, and turns grey only after the last field character fails to match.
                    // With an empty PlListEntry the loop never runs, so the card keeps its colour
                    // and the skill still counts as usable. Two of three members on the field give
                    // one grey card and a hidden icon_skill_ok.
                    if (SystemBase<BattleSystem>.Instance.PlListEntry[k].ChrType == "chara_" + str_skill_character)
                    {
                        Objcard.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                        break;
                    }

                    if (k == SystemBase<BattleSystem>.Instance.PlListEntry.Count - 1)
                    {
                        Objcard.GetComponent<UIWidget>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                        isNotNotConsumption = false;
                    }
                }
            }

            string Teamskill_name = SystemBase<BattleSystem>.Instance.TeamSkillList[i].team_skill_name;
            string Teamskill_explain_text = SystemBase<BattleSystem>.Instance.TeamSkillList[i].team_skill_explain_text;

            GameObject skill = objskill.transform.Find("skill_base/Label_skill").gameObject;
            GameObject description = objskill.transform.Find("skill_base/Label_description").gameObject;

            skill.GetComponent<UILabel>().text = Teamskill_name;
            description.GetComponent<UILabel>().text = Teamskill_explain_text;

            // This path starts at QuestMainMenu, so the dialog must sit at UILayer/Panel under it;
            // row i here is the same row as ObjTarget.
            GameObject objok = mainnavi.transform.Find("UILayer/Panel/BattleMenuDialogController/UI_layout_HUD_menu/scroll View/grid/item_" + i.ToString("D2") + "/skill_list/icon_skill_ok").gameObject;

            //消費１：使用可能スキル表示 
            if (isNotNotConsumption)
            {
                objok.SetActive(true);
            }
            else
            {
                objok.SetActive(false);
            }
        }

        //numofitemが現在のスキルリストの数より大きい場合で、さらにプレイヤーのみの数でもない場合
        //差異の部分を非表示にする。
        if (numofitem > numofskill)
        {
            // 12 characters and 3 skills hide the skill panels of rows 3 to 11; all of these rows
            // are below the character count, so they are still active and GameObject.Find can
            // reach them.
            for (int i = numofskill; i < numofitem; i++)
            {
                GameObject ObjTarget = GameObject.Find("BattleMenuDialogController/UI_layout_HUD_menu/scroll View/grid/item_" + i.ToString("D2"));
                GameObject objskill = ObjTarget.transform.Find("skill_list").gameObject;

                objskill.SetActive(false);
            }
        }


        //スキルの数がゼロだったら
        //スキルがない旨のTEXTを表示する
        if ((mMode == MODE.COOPERATION) && (numofskill == 0))
        {
            // This branch fires only when the rows are refreshed while the dialog is already in
            // cooperation mode, such as on reopening after closing in that mode; entering the mode
            // through the tab is handled by the matching branch in Update.
            Debug.Log("##### not skill #####");
            string skillslop = Messages.get(LocationEntityBase<QuestMainMenu>.getInstance().transform, "CooperationSkills");

            //先頭のスキルリストを表示する
            GameObject itemobj = mainnavi.transform.Find("UILayer/Panel/BattleMenuDialogController/UI_layout_HUD_menu/scroll View/grid/item_00").gameObject;
            itemobj.SetActive(true);

            GameObject objskilllist = itemobj.transform.Find("skill_list").gameObject;
            objskilllist.SetActive(true);

            //各オブジェクトを見えなくしてlabel_notだけを表示する
            GameObject objbackgraund = objskilllist.transform.Find("Background").gameObject;
            objbackgraund.SetActive(false);

            GameObject objcard = objskilllist.transform.Find("card").gameObject;
            objcard.SetActive(false);

            GameObject objskillbase = objskilllist.transform.Find("skill_base").gameObject;
            objskillbase.SetActive(false);

            GameObject objiconsilldok = objskilllist.transform.Find("icon_skill_ok").gameObject;
            objiconsilldok.SetActive(false);

            GameObject objlabelnot = objskilllist.transform.Find("Label_not").gameObject;
            objlabelnot.SetActive(true);
            objlabelnot.GetComponent<UILabel>().text = skillslop;
        }
    }
}
