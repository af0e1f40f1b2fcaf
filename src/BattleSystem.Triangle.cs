/*
 * Runs the battle's attack-triangle input and the hit tests that follow it. While the pointer is
 * held, inputCountroll picks a start character, chains touched characters into mPlAttackList1, and
 * at three points plus a return to the start records a team or a miss. startInputTriangleData
 * opens a line and the start entry, and addTriangleChrData appends points and grows the line and
 * the AttackTriangle. cancelAttackTeamData, setMissAttackTeamData and resetTriangleData tear down
 * that shared state at different depths. updateTriangle and updateTimer advance per-frame
 * animations and clocks, and the remaining methods test enemies, items and players against
 * triangles, circles, fans and the arena walls and apply damage.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle メインSystem 
/// 攻撃三角形の操作/敵/味方のエントリー管理/味方/敵/アイテムのリスト
/// </summary>
public partial class BattleSystem : SystemBase<BattleSystem> {
    //--------------------------
    // 攻撃三角形の操作
    //--------------------------
    /// <summary>
    /// タッチしたキャラを三角形データに追加する
    /// </summary>
    /// <param name="chr"></param>
    private void addTriangleChrData(AppCharacter chr)
    {
        // 攻撃キャラのエフェクト
        SetCharaAttackInputTutorial(true);
        // The segment indices below are computed from mPlAttackList1.Count after this call, so
        // they treat chr as the newest point.
        AddplAttackList(chr);
        // A new ring effect object is created only when chr carries neither a touch effect nor a
        // team-skill effect; otherwise the existing mTouchEft receives a joint effect and no
        // object is created.
        if (chr.mTouchEft == null && chr.mTeamSkillWinEft == null) {
            // Circuleエフェクト
            chr.mTouchEft = new GameObject();
            chr.mTouchEft.layer = LayerMask.NameToLayer("Layer3D");
            Vector3 pos = chr.transform.position;
            // The effect holder sits at EFT_CREATE_HEIGHT above the character's ground x/z
            // position rather than at the character's own height.
            pos.y = EFT_CREATE_HEIGHT;
            chr.mTouchEft.transform.position = pos;
            SystemBase<EffectControlSystem>.Instance.CreateEft(chr.mTouchEft, "eff_cm_1001_00", "Infinite_NoFollow");
        }
        else {
            // リンクエフェクト
            SystemBase<EffectControlSystem>.Instance.CreateEft(chr.mTouchEft, "eff_cm_1003_00", "Joint");
        }
        // mFlgTriCancelSE is raised while a cancel rebuilds the chain, so re-adding the kept
        // characters plays no pick sound.
        if(!mFlgTriCancelSE) {
            // SE
            SystemBase<AudioManager2>.Instance.ReqSE("se_attack_start_02", null);
        }

        // リンク線を伸ばす
        KeepOutLine keepoutline01 = mTriLine.GetComponent<KeepOutLine>();
        if (keepoutline01 != null) {
            keepoutline01.setTriangleLineTargetPos(chr.transform.position, mPlAttackList1.Count-1);
        }

        // 線を引く
        keepoutline01 = mTriLine.GetComponent<KeepOutLine>();
        if (keepoutline01 != null) {
            // mPri takes the number of entries in mPlAttackTeamList at this moment.
            keepoutline01.mPri = mPlAttackTeamList.Count;
            // With a third point and the tutorial guideline check passing, segment 3 is drawn from
            // the third point back to the start, showing the closing edge.
            if (mPlAttackList1.Count == 3 && ChkTutorialGuideline()) {
                keepoutline01.setTriangleLineStartPos(mPlAttackList1[2].transform.position,3);
                keepoutline01.setTriangleLineTargetPos(mPlAttackList1[0].transform.position,3);
            }
            // Segment i runs from entry i to entry i+1: segment Count-2 is closed on chr and
            // segment Count-1 opens from it. On the second pick Count is 2, so segment 0 now ends
            // at chr and segment 1 starts there.
            keepoutline01.setTriangleLineTargetPos(chr.transform.position, mPlAttackList1.Count-2);
            keepoutline01.setTriangleLineStartPos(chr.transform.position,mPlAttackList1.Count-1);
            keepoutline01.UpdateTriangleLine();
        }

        // The triangle prefab is created on the second point with vertex 0 at the start character
        // and vertex 1 at chr, coloured col_blue and kept hidden; on the third point it is shown
        // and vertex 2 is set.
        if (mPlAttackList1.Count == 2) {
            // Triangleの読み込みと、先頭位置のセット
            mAttackTriangle = FactoryPrefab.Create(SystemBase<BattleResManager>.Instance.GetLoadResource(
                                                    LoaderSetting.quest_asset, "AttackTriangle01"), gameObject);
            AttackTriangle attacktriangle = mAttackTriangle.GetComponent<AttackTriangle>();
            if (attacktriangle != null) {
                attacktriangle.setTrianglePointPos(0, mAttackStartChr.transform.position);
                attacktriangle.setTrianglePointPos(1, chr.transform.position);
                attacktriangle.setTriangleColor(col_blue);
                mAttackTriangle.SetActive(false);
            }
        }
        else {
            // Triangleのラインの3点目
            AttackTriangle attacktriangle = mAttackTriangle.GetComponent<AttackTriangle>();
            if (attacktriangle != null) {
                mAttackTriangle.SetActive(true);
                attacktriangle.setTrianglePointPos(2, chr.transform.position);
            }
        }
        // Locks the press: inputCountroll will not add another character until a frame with no
        // touched medal clears this flag.
        mChkTouchChr = true;
    }
    /// <summary>
    /// 攻撃準備開始した時のタッチキャラの情報を設定する
    /// </summary>
    /// <param name="chr"></param>
    private void startInputTriangleData(AppCharacter chr)
    {
        SetCharaAttackInputTutorial(true);
        // Each call instantiates a new KeepOutLine into mTriLine; cancelAttackTeamData and
        // setMissAttackTeamData release the previous line before inputCountroll calls this again.
        mTriLine = FactoryPrefab.Create(SystemBase<BattleResManager>.Instance.GetLoadResource(
                                                LoaderSetting.quest_asset, "KeepOutLine01"), gameObject);
        KeepOutLine keepout = mTriLine.GetComponent<KeepOutLine>();
        if (keepout != null) {
            keepout.mPri = mPlAttackTeamList.Count;
            // The line starts at the local origin with segment 0 anchored at the start character
            // and UV 1.0, the normal look, as opposed to the 0.83334 set for a miss.
            keepout.Pos = new Vector3(0, 0, 0);
            keepout.setTriangleLineStartPos(chr.transform.position, 0);
            keepout.setTriangleLineUV(0, 1.0f);
            keepout.UpdateTriangleLine();
        }
        AddplAttackList(chr);
        // The start character becomes entry 0 of mPlAttackList1 and also mAttackStartChr, the
        // point the player must touch again to close the triangle.
        mAttackStartChr = chr;
        // The start uses its own ring effect and first sound; a character that already has an
        // effect gets a joint effect and the second sound instead.
        if (chr.mTouchEft == null && chr.mTeamSkillWinEft == null) {
            chr.mTouchEft = new GameObject();
            chr.mTouchEft.layer = LayerMask.NameToLayer("Layer3D");
            Vector3 pos = chr.transform.position;
            pos.y = EFT_CREATE_HEIGHT;
            chr.mTouchEft.transform.position = pos;
            SystemBase<EffectControlSystem>.Instance.CreateEft(chr.mTouchEft, "eff_cm_1000_00", "Infinite_NoFollow");
            if (!mFlgTriCancelSE) {
                // SE
                SystemBase<AudioManager2>.Instance.ReqSE("se_attack_start_01", null);
            }
        }
        else {
            if (!mFlgTriCancelSE) {
                // SE
                SystemBase<AudioManager2>.Instance.ReqSE("se_attack_start_02", null);
            }
            SystemBase<EffectControlSystem>.Instance.CreateEft(chr.mTouchEft, "eff_cm_1002_00", "Joint");
        }
        mChkTouchChr = true;
    }
    /// <summary>
    /// 三角形トライアングルのデータを全部リセットする 
    /// </summary>
    private void resetTriangleData()
    {
        // Full teardown: unlike cancelAttackTeamData, this also clears the completed teams in
        // mPlAttackTeamList, their lines and triangles, and mAttackStartChr, returning
        // inputCountroll to the before-start state.
        RemoveTouchEftAll();
        mAttackStartChr = null;
        mPlAttackList1.Clear();
        mPlAttackTeamList.Clear();
        for (int i = 0; i < mTriLineTeamList.Count; ++i) {
            if (mTriLineTeamList[i] != null) {
                GameObject.Destroy(mTriLineTeamList[i]);
            }
        }
        mTriLineTeamList.Clear();
        if (mTriLine != null) {
            GameObject.Destroy(mTriLine);
        }
        if (mAttackTriangle != null) {
            GameObject.Destroy(mAttackTriangle);
        }
        for (int i = 0; i < mAttackTriangleList.Count; ++i) {
            if (mAttackTriangleList[i] != null) {
                GameObject.Destroy(mAttackTriangleList[i]);
            }
        }
        mAttackTriangle = null;
        mAttackTriangleList.Clear();
        mChkTouchChr = false;
        // Zeroing mInputcancel and clearing mChkTouchChr lets the next press start without a
        // pending cancel hold.
        mInputcancel = 0;
    }
    /// <summary>
    /// 攻撃チーム用のデータをキャンセル状態にする
    /// </summary>
    private void cancelAttackTeamData()
    {
        // Drops only the team being drawn: the start character, completed teams and their lines
        // stay, so the caller can immediately restart the chain from mAttackStartChr.
        RemoveTouchEftAll();
        mPlAttackList1.Clear();
        if (mTriLine != null) {
            GameObject.Destroy(mTriLine);
        }
        mTriLine = null;
        if (mAttackTriangle != null) {
            GameObject.Destroy(mAttackTriangle);
        }
        mAttackTriangle = null;
        mChkTouchChr = false;
        mInputcancel = 0;
    }
    /// <summary>
    /// 攻撃チームのデータをミスの状態(線を赤にして消える)にする
    /// </summary>
    private void setMissAttackTeamData()
    {
        // A miss keeps the line and triangle alive for an animation: the three line segments
        // switch to UV 0.83334, the triangle is queued on mAttackTriangleMissList, and both fields
        // are nulled so the next startInputTriangleData creates fresh ones.
        RemoveTouchEftAll();
        mPlAttackList1.Clear();
        // miss線に変更
        if (mTriLine) {
            KeepOutLine keepout = mTriLine.GetComponent<KeepOutLine>();
            if (keepout) {
                keepout.setTriangleLineUV(0, 0.83334f);
                keepout.setTriangleLineUV(1, 0.83334f);
                keepout.setTriangleLineUV(2, 0.83334f);
            }
        }
        if (mAttackTriangle != null) {
            AttackTriangle attacktriangle = mAttackTriangle.GetComponent<AttackTriangle>();
            // The line is handed to the triangle so that updateTriangle can remove it through
            // destroyMyLine once the miss animation ends.
            attacktriangle.startAttackMaked(mTriLine);
            attacktriangle.startTriangleMiss();
            mAttackTriangleMissList.Add(mAttackTriangle);
        }
        mTriLine = null;
        mAttackTriangle = null;
    }
    /// <summary>
    /// Drives the queued miss and attack-end triangles each frame; each stays while its update call
    /// returns true and is removed from its list and destroyed when it returns false, a miss
    /// triangle also destroying the line it was given.
    /// </summary>
    private void updateTriangle()
    {
        // ミス
        if (mAttackTriangleMissList.Count > 0) {
            for (int i = 0; i < mAttackTriangleMissList.Count; ++i) {
                GameObject obj = mAttackTriangleMissList[i];
                if (obj) {
                    AttackTriangle attacktriangle = obj.GetComponent<AttackTriangle>();
                    if (attacktriangle && !attacktriangle.updateAttackMaked()) {
                        attacktriangle.destroyMyLine();
                        mAttackTriangleMissList.Remove(obj);
                        Object.Destroy(obj);
                    }
                }
            }
        }
        // 攻撃
        if (mAttackTriangleAttackendList.Count > 0) {
            for (int i = 0; i < mAttackTriangleAttackendList.Count; ++i) {
                GameObject obj = mAttackTriangleAttackendList[i];
                if (obj) {
                    AttackTriangle attacktriangle = obj.GetComponent<AttackTriangle>();
                    if (attacktriangle && !attacktriangle.updateAttackEnd()) {
                        mAttackTriangleAttackendList.Remove(obj);
                        Object.Destroy(obj);
                    }
                }
            }
        }
    }
    /// <summary>
    /// タイムの更新
    /// </summary>
    private void updateTimer()
    {
        // Nothing advances while paused. During fever only mFeverTimeCount counts down, so
        // mGamePlayTime accumulates non-fever play time only.
        if (!SystemBase<BattleSystem>.Instance.IsPause) {
            if (bFeverTime) {
                mFeverTimeCount -= Time.deltaTime;

            }
            else {
                mGamePlayTime += Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// InputControl処理
    /// </summary>
    private bool inputCountroll()
    {
        // Returns true only on the frame the input ends with at least one completed team and the
        // tutorial check passing, when the step switches to PL_ATTACKSTART; every other path
        // returns false.
        bool retnIsCountEnd = false;

        // While paused or while the retire dialog is open no input is processed.
        if (SystemBase<BattleSystem>.Instance.IsPause)
            return retnIsCountEnd;
        if (IsRetireDialogActive) {
            return retnIsCountEnd;
        }
        tanakadebug();

        // 攻撃開始入力前
        if (mAttackStartChr == null) {
            // くるくる表示制御
            foreach (AppCharacter roopChr in mPlListEntry) {
                // Before a start is chosen, every entry shows its mKuruKuru marker unless IsBind
                // is true; SetActive(true) is called only when the marker is inactive.
                if (roopChr.IsBind()) {
                    roopChr.mKuruKuru.SetActive(false);
                }
                else if (!roopChr.mKuruKuru.activeSelf) {
                    roopChr.mKuruKuru.SetActive(true);
                }
            }
            // 攻撃対象選択
            if (Input.GetMouseButton(0)) {
                // A press over a character picks the start; CheckTouchMedal gets 0.7f here and
                // -0.1f while chaining.
                AppCharacter chr = CheckTouchMedal(0.7f);
                if (chr != null) {
                    mPlAttackList1.Clear();
					mPlAttackTeamList.Clear();
                    // In the new fever mode a press only records mAttackStartChr and returns,
                    // skipping the line, timer and status setup of the normal path.
                    if (LoaderSetting_Method.IS_FEVERMODE_NEW && bFeverTime) {

                        mAttackStartChr = chr;
                        return retnIsCountEnd; // ここで以降の処理は行わない
                    }
                    else {
						
                        startInputTriangleData(chr);
                        // The input time budget comes from the start character: mKillPower 30 with
                        // mAttackInputTimeBase 10 gives 3.
                        mAttackInputTimeMax = chr.mKillPower / mAttackInputTimeBase;
                        mAttackInputTime = mAttackInputTimeMax;
                        foreach (AppCharacter roopChr in mPlListEntry) {
                            roopChr.mKuruKuru.SetActive(false);
                        }
                        // プレイヤーステータス表示
                        mAttackStartChr.ChangePlayerStatusPosition();
                        DoAttackStartCB();
                    }
                }
            }
            // When game time is over before any start is chosen, control moves to the enemy attack
            // step and all triangle state is cleared.
            if (mGameTimeOver) {
                OrderMainStep = eMSTEP.EM_ATTACK;
                resetTriangleData();
            }

        }
        // 攻撃開始入力中
        else {

            // アタックゲージ用
            if (mTriLineTeamList.Count > 0) {
                // The countdown runs only once mTriLineTeamList has an entry, so the first
                // triangle can be drawn without time pressure.
                mAttackInputTime -= Time.deltaTime;
            }
            mAttackStartChr.UpdateChrMarker();

            // 攻撃ラインを描く
            Vector3 mousePos = Input.mousePosition;
            mousePos.z = (SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera()).transform.position.y;
            Vector3 target = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera().ScreenToWorldPoint(mousePos);
            target.y = 0;
            // covid is the number of chained points before this frame's touch; 3 means a triangle
            // is waiting to be closed.
            int covid = mPlAttackList1.Count;

            if (mTriLine != null) {
                KeepOutLine keepOutLine = mTriLine.GetComponent<KeepOutLine>();
                if (keepOutLine != null) {
                    keepOutLine.UpdateTriangleLine();
                }
            }
            // 逆トライアングル
            if (mAttackTriangle != null) {
                AttackTriangle attackTriangle = mAttackTriangle.GetComponent<AttackTriangle>();
                if (attackTriangle != null) {
                    mAttackTriangle.SetActive(true);
                    if (mPlAttackList1.Count == 2) {
                        attackTriangle.UpdateAttackSelect();
                    }
                }
            }

            // チーム攻撃
            AppCharacter Touch = CheckTouchMedal(-0.1f);
            if (Touch != null) {
                // 力を四回目以降溜める
                if (covid == 3) {
                    // 攻撃の始点をタッチした
                    if (mAttackStartChr == Touch) {
                        // 攻撃した
                        AppCharacter AttackChr0 = mPlAttackList1[0];
                        AppCharacter AttackChr1 = mPlAttackList1[1];
                        AppCharacter AttackChr2 = mPlAttackList1[2];
                        // 三角形かチェック
                        if (!chkMakedTriangle(AttackChr0, AttackChr1, AttackChr2)) {
                            // 三角形
                            Debug.Log("************ Attack Team make OK ***************");
                            addTriangleAttackTeamData();
                            startInputTriangleData(mAttackStartChr);
                        }
                        else {
                            // miss（三角形じゃない）
                            setMissAttackTeamData();
                            startInputTriangleData(mAttackStartChr);
                        }
                    }
                    // 開始、終了以外
                    else {
                        // キャンセルチェック
                        bool istouchFlg = true;
                        // istouchFlg stays true only when Touch is not already in the chain.
                        for (int i = 0; i < covid; ++i) {
                            AppCharacter chr = mPlAttackList1[i];
                            if (Touch != chr) continue;
                            istouchFlg = false;
                        }
                        // カンセルのチェック
                        if (mPlAttackList1.Count > 0) {
                            AppCharacter Cancelchr = mPlAttackList1[mPlAttackList1.Count - 1];
                            // Cancel needs Touch to be the last point and mChkTouchChr to be
                            // false, which happens only after the pointer has left every medal and
                            // come back; holding there adds frame time to mInputcancel until it
                            // reaches mInputcancelMax.
                            if (Touch == Cancelchr) {

                                if (!mChkTouchChr) {
                                    mInputcancel += Time.deltaTime;
                                    if (mInputcancel >= mInputcancelMax) {
                                        mFlgTriCancelSE = true;
                                        SystemBase<AudioManager2>.Instance.ReqSE("se_attackcancel", null);

                                        // キャンセルしたくないキャラを取っておく
                                        int covid2 = mPlAttackList1.Count;
                                        List<AppCharacter> chlist = new List<AppCharacter>();
                                        // Only the middle points, indices 1 to Count-2, are kept:
                                        // [S, A, B] is rebuilt as [S, A], dropping the last point
                                        // B.
                                        for (int i = 1; i < covid2 - 1; ++i) {
                                            // キャンセルしたくない奴をメモっておく
                                            AppCharacter chr = mPlAttackList1[i];
                                            if (!chr) continue;
                                            chlist.Add(chr);
                                        }
                                        // リセット
                                        cancelAttackTeamData();
                                        startInputTriangleData(mAttackStartChr);
                                        // 逆にタッチしてないチャンキャラ登録
                                        for (int i = 0; i < chlist.Count; ++i) {
                                            if (!chlist[i]) continue;
                                            addTriangleChrData(chlist[i]);
                                        }
                                        // Setting the lock again keeps the pointer, still resting
                                        // on the removed point, from adding it back during the
                                        // same press.
                                        mChkTouchChr = true;
                                        mFlgTriCancelSE = false;
                                    }
                                }
                            }
                        }

                        // An unlisted fourth character is never appended; it only replaces a point
                        // when three points are nearly in line, and otherwise the touch is
                        // ignored.
                        if (istouchFlg) {
                            mInputcancel = 0;
                            mChkTouchChr = false;

                            // キャラが直線状にいる時はキャンセル
                            bool isPatenA = false;
                            // 一回目
                            AppCharacter AttackChr0 = mPlAttackList1[0];
                            AppCharacter AttackChr1 = mPlAttackList1[1];
                            AppCharacter AttackChr2 = mPlAttackList1[2];
                            // 始点から2が遠いとき
                            if (Vector3.Distance(AttackChr1.transform.position, AttackChr0.transform.position)
                                < Vector3.Distance(AttackChr2.transform.position, AttackChr0.transform.position)) {

                                Vector3 v1 = AttackChr1.transform.position - AttackChr0.transform.position;
                                Vector3 v2 = AttackChr2.transform.position - AttackChr0.transform.position;
                                v1.y = 0;
                                v1.Normalize();
                                v2.y = 0;
                                v2.Normalize();
                                // Only x and z enter the dot product, so heights are ignored;
                                // Mathf.Acos of the unit-vector dot product is scaled by 57.32484f
                                // into deg before the comparison with 15.
                                float deg = Mathf.Acos((v1.x * v2.x) + (v1.z * v2.z)) * 57.32484f;
                                Debug.Log("**** patan A {0}****", deg);
                                if (deg < 15.0f) {
                                    isPatenA = true;
                                    cancelAttackTeamData();
                                    startInputTriangleData(mAttackStartChr);
                                    addTriangleChrData(AttackChr2);
                                    addTriangleChrData(Touch);
                                }
                            }
                            //二回め
                            if (!isPatenA) {
                                // Second test on entries 1, 2 and Touch: if Touch is farther from
                                // entry 1 than entry 2 is, the angle is taken at Touch between the
                                // directions to entries 2 and 1; under 15, entry 2 is dropped and
                                // the chain becomes [S, entry 1, Touch].
                                AttackChr0 = mPlAttackList1[1];
                                AttackChr1 = mPlAttackList1[2];
                                AttackChr2 = Touch;
                                // 直前のチームから2が遠いとき
                                if (Vector3.Distance(AttackChr1.transform.position, AttackChr0.transform.position)
                                    < Vector3.Distance(AttackChr2.transform.position, AttackChr0.transform.position)) {

                                    Vector3 v1 = AttackChr1.transform.position - AttackChr2.transform.position;
                                    Vector3 v2 = AttackChr0.transform.position - AttackChr2.transform.position;
                                    isPatenA = true;
                                    v1.y = 0;
                                    v1.Normalize();
                                    v2.y = 0;
                                    v2.Normalize();
                                    float deg = Mathf.Acos((v1.x * v2.x) + (v1.z * v2.z)) * 57.32484f;
                                    Debug.Log("**** patan C {0}****", deg);
                                    if (deg < 15.0f) {
                                        isPatenA = true;
                                        cancelAttackTeamData();
                                        startInputTriangleData(mAttackStartChr);
                                        addTriangleChrData(AttackChr0);
                                        addTriangleChrData(Touch);
                                    }
                                }
                            }
                        }
                    }
                }
                // 力を三、四回目溜める
                else {
                    // キャンセルチェック
                    bool istouchFlg = true;
                    for (int i = 0; i < covid; ++i) {
                        AppCharacter chr = mPlAttackList1[i];
                        if (Touch != chr) continue;
                        istouchFlg = false;
                    }
                    // カンセルのチェック
                    if (mPlAttackList1.Count > 1) {
                        AppCharacter Cancelchr = mPlAttackList1[mPlAttackList1.Count - 1];
                        if (Touch == Cancelchr) {
                            if (!mChkTouchChr) {
                                mInputcancel += Time.deltaTime;
                                if (mInputcancel >= mInputcancelMax) {
                                    mFlgTriCancelSE = true;
                                    SystemBase<AudioManager2>.Instance.ReqSE("se_attackcancel", null);

                                    // キャンセルしたくないキャラを取っておく
                                    int covid2 = mPlAttackList1.Count;
                                    List<AppCharacter> chlist = new List<AppCharacter>();
                                    for (int i = 1; i < covid2 - 1; ++i) {
                                        // キャンセルしたくない奴をメモっておく
                                        AppCharacter chr = mPlAttackList1[i];
                                        if (!chr) continue;
                                        chlist.Add(chr);
                                    }
                                    // リセット
                                    cancelAttackTeamData();
                                    startInputTriangleData(mAttackStartChr);
                                    // 逆にタッチしてないチャンキャラ登録
                                    for (int i = 0; i < chlist.Count; ++i) {
                                        if (!chlist[i]) continue;
                                        addTriangleChrData(chlist[i]);
                                    }
                                    mChkTouchChr = true;
                                    mFlgTriCancelSE = false;
                                }
                            }
                        }
                    }
                    // キャラのためる処理
                    if (istouchFlg && !mChkTouchChr) {
                        addTriangleChrData(Touch);
                    }
                }
            }
            else {
                // カウンターの初期化
                mChkTouchChr = false;
                mInputcancel = 0;
            }

            // 0になったか、マウスを離したかで攻撃開始する
            float limitTime = mAttackInputTime;
            // In fever the shared fever countdown replaces the per-attack input time as the limit.
            if (bFeverTime) {
                limitTime = mFeverTimeCount;
            }

            // Input ends when the limit runs out, the button is released, or game time is over.
            if (limitTime <= 0 || Input.GetMouseButtonUp(0) || mGameTimeOver) {
                // プレイヤーステータス位置戻す
                mAttackStartChr.ReturnPlayerStatusPosition();
                mAttackInputTime = 0;
                mAttackStartChr.ExitChrMarker();
                // 時間があったら次の攻撃へ移行する
                if (mTriLineTeamList.Count > 0 && MoveTutorialChkAttack()) {
                    // 攻撃処理へ(攻撃数)
                    mPlAttackList1.Clear();
                    if (mTriLine != null) {
                        GameObject.Destroy(mTriLine);
                    }
                    if (mAttackTriangle != null) {
                        GameObject.Destroy(mAttackTriangle);
                    }
                    mAttackTriangle = null;
                    OrderMainStep = eMSTEP.PL_ATTACKSTART;

                    // 攻撃モーションを行うプレイヤーチームをセーブ
                    APEvent_QuestMainMenu.Event_SaveGame_Store();

                    SetCharaAttackInputTutorial(true, true);
                    retnIsCountEnd = true;
                }
                else {
                    // time over
                    // 終了
                    if (!MoveTutorialChkAttack()) {
                        if (mGameTimeLimit <= 0) { OrderMainStep = eMSTEP.EM_ATTACK; }
                    }
                    // On the first tutorial stage each entered enemy loses its highlight effect
                    // and returns to its move animation.
                    if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) {
                        foreach (AppCharacter Chr in mEmEntryList) {
                            SystemBase<EffectControlSystem>.Instance.RemoveEft(Chr.gameObject, "eff_cm_1020_00");
                            Chr.ReturnMoveAnim();
                        }
                    }
                    resetTriangleData();
                    SetCharaAttackInputTutorial(false);
                }
            }
        }
        return retnIsCountEnd;
    }

    /// <summary>
    /// 敵のエントリー最大数を用意しておいて、敵の登場ゲートを増やす
    /// </summary>
    public void AddEntryMax() {
        // Acts only during GAME_PLAY; the count rises by one per call and after passing 8 falls to
        // 6, so calls starting from 7 give 8, 6, 7, 8, 6.
        if (this.mMainStep == eMSTEP.GAME_PLAY) {
            this.mEntryMax++;
            if (this.mEntryMax > 8) {
                // 6
                this.mEntryMax = 6;
            }
        }
    }
    /// <summary>
    /// プレイヤーの大きさを大きくする
    /// </summary>
    public void AddPlayerBaseScale() {
        if (this.mMainStep == eMSTEP.GAME_PLAY) {
            // Acts only during GAME_PLAY and steps by 0.25, wrapping past 2.0: 1.75 becomes 2.0,
            // and the next call gives 2.25, which exceeds 2.0 and becomes 0.5.
            this.mPlayerBaseScale += 0.25f;
            if (this.mPlayerBaseScale > 2.0f) {
                this.mPlayerBaseScale = 0.5f;
            }
        }
    }

    //-------------------------
    // 攻撃三角形
    //-------------------------
    /// <summary>
    /// miss状態を開始する
    /// </summary>
    /// <param name="idx"></param>
    private void StartAttackTriangleMissAnim(int idx)
    {

        Debug.Log("StartAttackTriangleMissAnim( {0}/{1}", mAttackTriangleList.Count, idx);
        // Team idx owns three consecutive entries of mPlAttackTeamList, so idx 1 uses indices 3, 4
        // and 5; the triangle and line at the same idx in mAttackTriangleList and mTriLineTeamList
        // are the ones turned into a miss.
        AppCharacter pChr0 = mPlAttackTeamList[idx * 3];
        AppCharacter pChr1 = mPlAttackTeamList[idx * 3 + 1];
        AppCharacter pChr2 = mPlAttackTeamList[idx * 3 + 2];
        if (pChr0 == null) return;
        if (pChr1 == null) return;
        if (pChr2 == null) return;

        // 攻撃の判定を行う
        bool isAttack = false;
        // EnemyEntryListの三角形判定
        for (int i = 0; i < mEmEntryList.Count; ++i) {
            // Any drawn enemy inside counts as a hit and stops the search; items are checked only
            // if no enemy was found, and without the CHR_DRAW test.
            AppCharacter enemychr = mEmEntryList[i];
            if (enemychr == null) continue;
            // 有効になっていない場合は、処理を行わない
            if (!Utility.tstFLAG(enemychr.mChrF, (uint)ChrDefine.eBitChrPattern.CHR_DRAW)) continue;
            // 三角形内にいたか？
            if (ChkCharaInTriangle(pChr0, pChr1, pChr2, enemychr)) {
                isAttack = true;
                break;
            }
        }
        if (!isAttack) {
            // ItemListの三角形判定
            for (int i = 0; i < mItemList.Count; ++i) {
                AppCharacter itemchr = mItemList[i];
                if (itemchr == null) continue;
                // 三角形内にいたか？
                if (ChkCharaInTriangle(pChr0, pChr1, pChr2, itemchr)) {
                    isAttack = true;
                    break;
                }
            }
        }
        // 空振り
        if (!isAttack) {
            // Only an empty triangle plays the miss animation; a triangle that contains something
            // is left unchanged here.
            GameObject AttackTriangle = mAttackTriangleList[idx];
            AttackTriangle attacktriangle = AttackTriangle.GetComponent<AttackTriangle>();
            if (attacktriangle) {
                // triangleのライン線をmissに
                attacktriangle.startAttackMiss(mTriLineTeamList[idx]);
                attacktriangle.startTriangleMiss();
            }
        }
    }
    /// <summary>
    /// 三角形の中の敵列挙
    /// </summary>
    /// <param name="AttackChr0"></param>
    /// <param name="AttackChr1"></param>
    /// <param name="AttackChr2"></param>
    private void makePlayerToEnemyAttackList(AppCharacter AttackChr0, AppCharacter AttackChr1, AppCharacter AttackChr2)
    {
        if (AttackChr0 == null)
            return;
        if (AttackChr1 == null)
            return;
        if (AttackChr2 == null)
            return;

        // Resets the damage cursor and both lists, then fills mDmgCharListBefore with every drawn
        // enemy inside the triangle, in mEmEntryList order; mDmgCharListAfter stays empty here. If
        // any vertex is null nothing is reset.
        mDmgCharIdx = 0;
        mDmgCharListBefore.Clear();
        mDmgCharListAfter.Clear();
        for (int i = 0; i < mEmEntryList.Count; ++i) {
            AppCharacter enemychr = mEmEntryList[i];
            if (enemychr == null)
                continue;
            // 有効になっていない場合は、処理を行わない
            if (!Utility.tstFLAG(enemychr.mChrF, (uint)ChrDefine.eBitChrPattern.CHR_DRAW)) continue;
            // 三角形内にいたか？
            if (ChkCharaInTriangle(AttackChr0, AttackChr1, AttackChr2, enemychr)) {
                mDmgCharListBefore.Add(enemychr);
            }
        }
    }
    /// <summary>
    /// プレイヤーから敵への攻撃
    /// </summary>
    /// <param name="Dmgchr"></param>
    /// <param name="dmg"></param>
    /// <param name="AttackChr0"></param>
    /// <param name="AttackChr1"></param>
    /// <param name="AttackChr2"></param>
    private void exePlayerToEnemyAttack(AppCharacter Dmgchr, int dmg, AppCharacter AttackChr0, AppCharacter AttackChr1, AppCharacter AttackChr2)
    {
        if (AttackChr0 == null)
            return;
        if (AttackChr1 == null)
            return;
        if (AttackChr2 == null)
            return;
        Debug.Log("exePlayerToEnemyAttack {0}/{1}/{2}/{3}", mDmgCharIdx, AttackChr0, AttackChr1, AttackChr2);
        // The three vertices serve only the null checks and the log; the damage goes to Dmgchr,
        // and mDmg is zeroed afterwards.
        Dmgchr.AddDamage(dmg);
        mDmg = 0;
    }
    /// <summary>
    /// キャラの移動範囲の制御
    /// </summary>
    public void chkHitCharacterToWall(AppCharacter chr)
    {
        if (chr == null) return;
        // Characters flagged NOVTAB, sleeping or in the CHR_ATTERR state are left where they are.
        if (Utility.tstFLAG(chr.mNotF, (uint)ChrDefine.eBitNotPattern.NOVTAB)) {
            return;
        }
        // 移動不可
        if (Utility.tstFLAG(chr.mChrF, (uint)(ChrDefine.eBitChrPattern.CHR_SLEEP | ChrDefine.eBitChrPattern.CHR_ATTERR))) {
            return;
        }

        // 壁にあたったら、ダメージ処理
        float BaseScale = 1.0f;
        // Enemies keep scale 1.0 and every other tag uses mPlayerBaseScale, so larger players get
        // a tighter box: scale 1.5 gives x within ±4.5 and wallz 7.5.
        if (chr.gameObject.tag != "Enemys") {
            BaseScale = SystemBase<BattleSystem>.Instance.mPlayerBaseScale;
        }
        float wallx = 6.0f - BaseScale;
        float wallz = 9f - BaseScale;
        Vector3 pos = chr.transform.position;

        Vector3 Dir = chr.GetDir();
        // Each clamp also flips the matching direction component, bouncing the character off that
        // wall.
        if (pos.x > (wallx)) {
            pos.x = (wallx);
            Dir.x *= -1;
        }
        if (pos.x < -(wallx)) {
            pos.x = -(wallx);
            Dir.x *= -1;
        }
        // Players are clamped to ±wallz; enemies and items use ranges shifted by
        // ADJUST_HITWALL_HEIGHT with extra margins, and other tags get no z clamp here.
        if (chr.tag == "Players") {
            if (pos.z > (wallz)) {
                pos.z = (wallz);
                Dir.z *= -1;
            }
            if (pos.z < -(wallz)) {
                pos.z = -(wallz);
                Dir.z *= -1;
            }
        }
        if (chr.tag == "Enemys") {
            if (pos.z > (wallz - ADJUST_HITWALL_HEIGHT - 1f)) {
                pos.z = (wallz - ADJUST_HITWALL_HEIGHT - 1f);
                Dir.z *= -1;
            }
            if (pos.z < -(wallz) - ADJUST_HITWALL_HEIGHT) {
                pos.z = -(wallz) - ADJUST_HITWALL_HEIGHT;
                Dir.z *= -1;
            }
        }
        if (chr.tag == "Items") {
            if (pos.z > (wallz - ADJUST_HITWALL_HEIGHT - 0.5f)) {
                pos.z = (wallz - ADJUST_HITWALL_HEIGHT - 0.5f);
                Dir.z *= -1;
            }
            if (pos.z < -(wallz) - ADJUST_HITWALL_HEIGHT + 2f) {
                pos.z = -(wallz) - ADJUST_HITWALL_HEIGHT + 2f;
                Dir.z *= -1;
            }
        }
        // ClampPos is applied after the tag-specific clamps, and the possibly flipped direction is
        // written back.
        chr.transform.position = ClampPos(pos);
        chr.SetDir(Dir);
    }

    /// <summary>
    /// miss判定の時は、吹っ飛びダメージ
    /// </summary>
    public void HitEnemyMeleeAttack(AppCharacter target, AppCharacter enemy, float range = 1.0f)
    {
        if (target == null) {
            return;
        }
        // ダメージ処理
        target.AddDamagePlayer(enemy, 0);
        target.CreateEffect(target, ChrDefine.eAttackType.NONE, 0, 0, true, enemy);

        // SE
        SystemBase<AudioManager2>.Instance.ReqSE("se_enemy_attack_01", null);
    }

    public void HitEnemyRangedAttack(AppCharacter target, AppCharacter enemy, float range = 5.0f)
    {
        if (target == null) {
            return;
        }
        target.AddDamagePlayer(enemy, 0);
        // The effect depends on the enemy category: MONSTER gets the NONE effect and the sound,
        // HUMAN the GUN effect without sound, any other category only the damage call.
        if (enemy.mEmCtg == ChrDefine.eEnemyCategory.MONSTER) {
            target.CreateEffect(target, ChrDefine.eAttackType.NONE, 0, 0, true, enemy);
            // SE
            SystemBase<AudioManager2>.Instance.ReqSE("se_enemy_attack_01", null);
        }
        else if (enemy.mEmCtg == ChrDefine.eEnemyCategory.HUMAN) {
            target.CreateEffect(target, ChrDefine.eAttackType.GUN, 0, 0, true, enemy);
        }
    }

    /// <summary>
    /// 指定位置の対象の円形攻撃
    /// </summary>
    public void HitCircleAttack(Vector3 _pos, AppCharacter _owner)
    {
        int range = 0;
        // The radius is 3 when mEnemyAttackParamI0 is at most 1, else 4, scaled by
        // mPlayerBaseScale: param 2 with scale 1.25 gives 5.
        if (_owner.mEnemyAttackParamI0 <= 1) {
            range = 3;
        }
        else {
            range = 4;
        }
        float AttackRange = SystemBase<BattleSystem>.Instance.mPlayerBaseScale * range;
        // プレイヤー攻撃
        if (_owner.tag == "Players") {
            foreach (AppCharacter chr in mEmEntryList) {
                if (chr == null)
                    continue;
                // 有効になっていない場合は、処理を行わない
                if (!Utility.tstFLAG(chr.mChrF, (uint)ChrDefine.eBitChrPattern.CHR_DRAW)) continue;
                // 死んでいる場合は通常攻撃をしない
                if (chr.isDead()) continue;
                if (Vector3.Distance(_pos, chr.transform.position + Vector3.forward) < AttackRange) {
                    chr.AddDamage(100);
                }
            }
        }
        // エネミー攻撃
        else if (_owner.tag == "Enemys") {
            foreach (AppCharacter chr in mPlListEntry) {
                if (chr == null)
                    continue;
                if (Vector3.Distance(_pos, chr.transform.position) < AttackRange) {
                    chr.AddDamagePlayer(_owner, 0);
                    if (_owner.mEmCtg == ChrDefine.eEnemyCategory.MONSTER) {
                        chr.CreateEffect(chr, ChrDefine.eAttackType.NONE, 0, 0, true, _owner);
                    }
                    // SE
                    SystemBase<AudioManager2>.Instance.ReqSE("se_enemy_attack_01", null);
                }
            }
        }
    }
    /// <summary>
    /// 扇形攻撃
    /// </summary>
    /// <param name="_target"></param>
    public void HitFanAttack(AppCharacter _owner, AppCharacter _target)
    {
        // エネミー攻撃
        if (_owner.tag == "Enemys") {
            // ラインを求める
            Vector3 line = _target.transform.position - _owner.transform.position;
            // Flattening before Normalize keeps both circle centres at the owner's height,
            // whatever the target's y.
            line.y = 0;
            line.Normalize();
            Vector3 posA = line * mPlayerBaseScale;
            Vector3 posB = posA * 2;
            foreach (AppCharacter chr in mPlListEntry) {
                // 範囲内か？
                if (!chr) continue;

                bool Chk = false;
                if (chr == _target) {
                    Chk = true;
                }
                // 第一円
                if (!Chk &&
                    Vector3.Distance(_owner.transform.position + posA, chr.transform.position) < mPlayerBaseScale) {
                    Debug.Log("first circle");
                    Chk = true;
                }
                // 第二円
                if (!Chk &&
                    Vector3.Distance(_owner.transform.position + posB, chr.transform.position) < (mPlayerBaseScale * 2.0f)) {
                    Debug.Log("second circle");
                    Chk = true;
                }

                if (Chk) {
                    chr.AddDamagePlayer(_owner, 0);
                    if (_owner.mEmCtg == ChrDefine.eEnemyCategory.MONSTER) {
                        chr.CreateEffect(chr, ChrDefine.eAttackType.NONE, 0, 0, true, _owner);
                    }
                    else if (_owner.mEmCtg == ChrDefine.eEnemyCategory.HUMAN) {
                        // The HUMAN effect is given null instead of the owner as its last
                        // argument.
                        chr.CreateEffect(chr, ChrDefine.eAttackType.GUN, 0, 0, true, null);
                    }
                }
            }
        }
    }
}
