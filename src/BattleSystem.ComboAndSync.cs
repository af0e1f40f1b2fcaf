/*
 * Runs the combo counter and fever gauge, tears down pairs, handles gauges, poses and color
 * animations, and moves a battle from one wave to the next through two step machines. It also
 * rebuilds a suspended battle from saved data. The wave-to-wave machine and the pickup machine
 * both follow one pattern: a caller writes an Order value, and the next Move call latches it,
 * resets the step timer, runs the step's one-time setup, then runs the per-frame handler. Step
 * changes made inside a handler or setup take effect on the following Move call, so each
 * transition lags one frame. Restoring a suspended battle expects mBreakSaveData to be set first,
 * through SetBreakSaveData or ReqReflectionSyncParam.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;


/// <summary>
/// 戦闘システムクラス
/// </summary>
public partial class BattleSystem : SystemBase<BattleSystem>
{
	/// <summary>
	/// Only requests the FAILED game step; the game-step machine applies it later.
	/// </summary>
	void SetQuestFail()
	{
		OrderGameStep = eGSTEP.FAILED;
	}


	/// <summary>
	/// クリア条件をチェック
	/// </summary>
	/// <returns>The clear.</returns>
	bool CheckClear()
	{
		// Clear is decided only by bit 1u of the clear flags; no other state is consulted.
		if (ClearFTst (1u)) {
			return true;
		}

		return false;
	}

	void SetQuestClear()
	{
	}


	/// <summary>
	/// リタイア条件をチェック
	/// </summary>
	/// <returns>The retire.</returns>
	bool CheckRetire()
	{
		// Retire is decided only by bit 1u of the retire flags.
		if (RetireFTst (1u)) {
			return true;
		}

		return false;
	}
		
	/// <summary>
	/// Like SetQuestFail, this only queues the RETIRE step as an order.
	/// </summary>
	void SetQuestRetire()
	{
		OrderGameStep = eGSTEP.RETIRE;
	}

	/// <summary>
	/// Adds num hits to the combo. The fever gauge grows by num only outside fever time and is
	/// capped at mFeverPointMax. ComboCountNow is set to 1 and ComboCountBonus to num - 1, so a
	/// 3-hit add gives 1 and 2. These are set before DoAddComboCB runs, so the callbacks can read
	/// them.
	/// </summary>
	public void AddCombo(int num)
	{
		if (!bFeverTime) {
			mFeverPoint += num;
		}

		if (mFeverPoint > mFeverPointMax) {
			mFeverPoint = mFeverPointMax;
		}

		ComboCountNow = 1;
		ComboCountBonus = num - 1;
		ComboCount += num;

		DoAddComboCB ();

		// Sounds play only when the total lands exactly on 10, 20 or 30. Going from 8 to 11 in one
		// call plays no sound.
		switch (ComboCount) {
		case 10:
			SystemBase<AudioManager2>.Instance.ReqSE ("se_Combo1");
			break;
		case 20:
			SystemBase<AudioManager2>.Instance.ReqSE ("se_Combo2");
			break;
		case 30:
			SystemBase<AudioManager2>.Instance.ReqSE ("se_Combo3");
			break;
		}
		
		// Any total of 10 or more requests the MARU face again on every later add.
		if (ComboCount >= 10) {
			ReqChangeTeacherFace (eFacePattern.MARU);
		}
	}

	public int GetCombo()
	{
		return ComboCount;
	}

	// リリース付近にドラッグさせてキャンセルみたいな処理
	bool IsCancelCircle()
	{
		// Reports a cancel when the drag vector is shorter than mCancelRadius, i.e. the finger
		// ended near where it started.
		if (DragDir.magnitude < mCancelRadius) {
			return true;
		}

		return false;
	}

	#region 戦闘システム関数

	#region ペアサポート関数 固定

	// ペア決定
	void DecidePair()
	{

	}

	// ペア（ダイヤ型消える） 解除
	void ClearPair()
	{
		// Players, enemies and supports are each swept. Null slots are skipped, so lists with
		// removed characters stay safe to walk.
		for (int i=0; i<mPlList1.Count; i++) {
			AppCharacter chr = mPlList1[i];
			if (chr == null) {
				continue;
			}

			// ペア解除
			ClearPairParam(chr);
		}

		for (int i=0; i<mEmList.Count; i++) {
			AppCharacter chr = mEmList[i];
			if (chr == null) {
				continue;
			}

			// ペア解除
			ClearPairParam (chr);
		}

		for(int i=0; i<mSupportList.Count; i++){
			AppCharacter chr = mSupportList [i];
			if (chr == null) {
				continue;
			}

			// ペア解除
			ClearPairParam (chr);
		}
	}

	/// <summary>
	/// Clears bit 8192u of mEt2F and destroys the direct child named "Balloon_Prefab" if one
	/// exists. A character without that child is only un-flagged.
	/// </summary>
	void ClearPairParam(AppCharacter chr)
	{
		// フラグクリア
		Utility.clrFLAG( ref chr.mEt2F, 8192u );

		// ダイヤ削除
		Transform	tr = chr.transform.FindChild("Balloon_Prefab");
		if (tr && tr.gameObject) {
			GameObject.Destroy( tr.gameObject );			
		}

	}



	// ペアサポートIndexリスト作成
	public void CreatePairSupportIndexList()
	{
	}

	public void CreateSupportSkillRate()
	{
	}
	public float getPairSupportSkillRate()
	{
		// With an empty rate list the multiplier falls back to 1.0, so callers need no guard.
		// Otherwise UpdatePairSupportIndex keeps the index inside the list.
		if( mPairSupportSkillRateList.Count <= 0 ) {
			return 1.0f;
		}

		return mPairSupportSkillRateList[mPairSupportSkillRateIndex];
	}

	// ペア更新  次のペア番号を指す
	void UpdatePairSupportIndex()
	{
		// The rate index and the pair index wrap independently against their own list lengths.
		// With 3 rates the rate index runs 0, 1, 2, 0, whatever the pair list length is.
		mPairSupportSkillRateIndex++;
		if( mPairSupportSkillRateIndex >= mPairSupportSkillRateList.Count ) {
			mPairSupportSkillRateIndex = 0;
		}

		mPairSupportIndex++;
		if( mPairSupportIndex >= mPairSupportIndexList.Count ) {
			mPairSupportIndex = 0;
		}
	}

	#endregion ペアサポート関数

	// コンボ数に合わせた倍率をゲット
	public float GetNowComboRate()
	{
		// The combo bonus applies only on the player's attack turn. Each combo past the first adds
		// 1%, so ComboCount 10 gives 1.09.
		if (!SystemBase<BattleSystem>.Instance.IsPlayerAtk){
			return 1.0f;
		}
		// 1コンボごとに1%アップ
		return 1.0f + (0.01f * (ComboCount-1));
	}

	// エントリー中のキャラを元の位置に戻して停止 ベースアニメーション
	public void ReturnToOriginAtk2()
	{
		foreach( AppCharacter chr in mPlListEntry ) {
			chr.ReturnToOriginAtk2 ();
		}
	}

	/// <summary>
	/// Showing touches only active characters, so inactive ones never get a visible gauge. Hiding
	/// applies to every non-null player and enemy.
	/// </summary>
	public void SetAllChrGaugeVisible(bool b)
	{
		for(int i=0; i<mPlList1.Count; i++){
			AppCharacter chr = mPlList1 [i];
			if (chr == null) {
				continue;
			}

			if (b && chr.isActive ()) {
				chr.setVisibleGauge (b);
			} else if (!b) {
				chr.setVisibleGauge (b);
			}
		}

		for (int i = 0; i < mEmList.Count; i++) {
			AppCharacter chr = mEmList [i];
			if (chr == null) {
				continue;
			}

			if (b && chr.isActive ()) {
				chr.setVisibleGauge (b);
			} else if (!b) {
				chr.setVisibleGauge (b);
			}
		}
	}

	// 全員カマエ
	void ReqAllChrKamae()
	{
		for(int i=0; i<mPlList1.Count; i++){
			AppCharacter chr = mPlList1 [i];
			if (chr == null) {
				continue;
			}

			// Requests the KAMAE animation for every non-null player and enemy, alive or not.
			chr.animReq(AnimBase.eANIMNO.KAMAE, 0.0f, false );
		}

		for (int i = 0; i < mEmList.Count; i++) {
			AppCharacter chr = mEmList [i];
			if (chr == null) {
				continue;
			}

			chr.animReq( AnimBase.eANIMNO.KAMAE, 0.0f, false );
		}
	}


	/// <summary>
	/// 攻撃側処理
	/// </summary>
	/// <returns>The attacker.</returns>
	/// <param name="tag">Tag.</param>
	public bool IsAttacker(string tag)
	{
		bool	ret = false;

		// Only the exact tags "Players" and "Enemys" are recognized. Any other tag returns false
		// whoever is attacking.
		if (tag == "Players") {		//	プレイヤー側
			if (mIsPlayerAtk) {
				ret = true;
			} else {
				ret = false;
			}
		} 
		else if (tag == "Enemys") {	//	敵側
			if (mIsPlayerAtk) {
				ret = false;
			} else {
				ret = true;
			}
		}

		return ret;
	}


	/// <summary>
	/// プレイヤーが全滅したかを検知
	/// </summary>
	/// <returns><c>true</c>, if all player dead<c>false</c> otherwise.</returns>
	bool IsAllPlayerDead()
	{
		// Null and inactive players are ignored. An empty list, or one with no active players,
		// also counts as all dead.
		for (int i = 0; i < mPlList1.Count; i++) {
			AppCharacter chr = mPlList1 [i];
			if (chr == null) {
				continue;
			}

			if (!chr.isActive ()) {
				continue;
			}

			if (!chr.isDead (false)) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// キャラ全員にカラーアニメーションを開始させる
	/// </summary>
	void StartChrColorAnmAll()
	{
		// Player colors are started before enemy colors, and StopChrColorAnmAll stops them in the
		// same order.
		StartChrColorAnmPlayer();
		StartChrColorAnmEnemy();
	}

	/// <summary>
	/// プレーヤーの色アニメ開始
	/// </summary>
	public void StartChrColorAnmPlayer()
	{
	}

	/// <summary>
	/// エネミーの色アニメ開始
	/// </summary>
	void StartChrColorAnmEnemy()
	{
	}


	/// <summary>
	/// キャラ全員のカラーアニメーション停止
	/// </summary>
	void StopChrColorAnmAll()
	{
		StopChrColorAnmPlayer ();
		StopChrColorAnmEnemy ();
	}

	public void StopChrColorAnmPlayer()
	{
		for (int i = 0; i < mPlList1.Count; i++) {
			AppCharacter chr = mPlList1 [i];
			if (chr == null) {
				continue;
			}

			// Characters without a CharacterColorAnm component are skipped rather than treated as
			// an error.
			CharacterColorAnm CCA = chr.GetComponent<CharacterColorAnm> ();
			if (CCA == null) {
				continue;
			}

			CCA.StopAnm ();
		}
	}

	void StopChrColorAnmEnemy()
	{
		for (int i = 0; i < mEmList.Count; i++) {
			AppCharacter chr = mEmList [i];
			if (chr == null) {
				continue;
			}

			CharacterColorAnm CCA = chr.GetComponent<CharacterColorAnm> ();
			if (CCA == null) {
				continue;
			}

			CCA.StopAnm ();
		}
	}
	#endregion


	#region プロセス 次ブロックへ


	#region 次ブロックへ用  パラメータの引継ぎ関連
	/// <summary>
	/// プレイヤーキャラ状態
	/// </summary>
	void CreateNextBlockTakeoverData()
	{
		// The arrays are reallocated at the current player count on every snapshot. Null slots
		// keep their defaults, which means 0 HP and no skill use. PlayerEffectiveSPSkillList is
		// allocated, but its entries are not filled here.
		mNextBlockTakeoverData.PlayerUseSPSkillCount	= new int[mPlList1.Count];
		mNextBlockTakeoverData.PlayerSPSkillKeepTurn	= new int[mPlList1.Count];
		mNextBlockTakeoverData.PlayerLife				= new int[mPlList1.Count];
		mNextBlockTakeoverData.PlayerEffectiveSPSkillList = new List<ChrDefine.eSPSkill>[mPlList1.Count];
		mNextBlockTakeoverData.PlayerIsUseSPSkill		= new bool[mPlList1.Count];

		for(int i=0; i<mPlList1.Count; i++){
			AppCharacter chr = mPlList1 [i];
			if (chr == null) {
				continue;
			}

			mNextBlockTakeoverData.PlayerUseSPSkillCount [i] = chr.Status.SkillCount;
			mNextBlockTakeoverData.PlayerSPSkillKeepTurn [i] = chr.SPSkillKeepTurn;
			mNextBlockTakeoverData.PlayerLife [i] = chr.Status.HitPoint;
			mNextBlockTakeoverData.PlayerIsUseSPSkill[i] = chr.mIsUseSPSkill;
		}
	}

	/// <summary>
	/// プレイヤーキャラ状態反映
	/// </summary>
	void ReflectionNextBlockTakeoverData()
	{
		for(int i=0; i<mPlList1.Count; i++){
			AppCharacter chr = mPlList1 [i];
			if (chr == null) {
				continue;
			}

			// Index i here must refer to the same character that index i referred to when the
			// snapshot was taken. The reload must rebuild mPlList1 in the same order and at least
			// as long, or the arrays misalign or overrun.
			chr.Status.SkillCount = mNextBlockTakeoverData.PlayerUseSPSkillCount [i];
			chr.SPSkillKeepTurn = mNextBlockTakeoverData.PlayerSPSkillKeepTurn [i];
			chr.Status.HitPoint = mNextBlockTakeoverData.PlayerLife [i];

			// 味方のHPが0になっている可能性があるので…
			if (chr.Status.HitPoint <= 0) { 
				// A player who ended the wave at 0 HP or less comes back with 1 HP, so nobody
				// starts the next wave already dead.
				chr.Status.HitPoint = 1;
			}
			chr.mIsUseSPSkill = mNextBlockTakeoverData.PlayerIsUseSPSkill [i];
		}

		// 生存キャラ更新
		UpdateAlivePlList();

		// プレイヤーキャラ管理変数再取得
		int rtn;
		// The controlled player is found again by number after the reload. "Player2" becomes 2 and
		// selects mPlList1[1]. The name must be "Player" followed by an integer, or int.Parse
		// throws.
		rtn = int.Parse(mPlChr1Name.Replace("Player", string.Empty));

		mPlChr1_Ctrl = mPlList1[rtn - 1];
		mPlChr1 = mPlChr1_Ctrl.gameObject;
	}
		
	#endregion 次ブロックへ用  パラメータの引継ぎ関連

	/// <summary>
	/// Read-only view of the latched step. Setting the step goes through OrderNextBlockStep.
	/// </summary>
	public eNBSTEP NextBlockStep
	{
		get{
			return(mNextBlockStep);
		}
	}
	public eNBSTEP OrderNextBlockStep
	{
		get{
			return(mNextBlockStepOrder);
		}
		set{
			mNextBlockStepOrder = value;
		}
	}

	public float NextBlockStepTime
	{
		get{
			return(mNextBlockStepTime);
		}
	}


	/// <summary>
	/// Any order above UNKNOWN replaces the current step, zeroes its timer and runs its setup
	/// before the handler, all in the same call. The order is then reset so the setup runs once.
	/// </summary>
	void MoveNextBlockStep()
	{
		if(mNextBlockStepOrder > eNBSTEP.UNKNOWN ){

			mNextBlockStep = mNextBlockStepOrder;
			mNextBlockStepOrder = eNBSTEP.UNKNOWN;
			mNextBlockStepTime = 0.0f;
			InitNextBlockStep();
		}

		switch(mNextBlockStep){
		case eNBSTEP.INIT:			NBstepInit();			break;
		case eNBSTEP.TAP_WAIT:		NBstepTapWait();		break;
		case eNBSTEP.GET_WAIT:		NBstepGetWait();		break;
		case eNBSTEP.FADEOUT:		NBstepFadeOut();		break;
		case eNBSTEP.SET:			NBstepSet();			break;
		case eNBSTEP.WAIT:			NBstepWait();			break;
		case eNBSTEP.FADEIN:		NBstepFadeIn();			break;
		case eNBSTEP.END:			NBstepEnd();			break;
		default:		Debug.LogError("MoveNextBlockStep : Unknown Step {0}", mNextBlockStep);		break;
		}

		if(mNextBlockStep != eNBSTEP.UNKNOWN ){
			// The timer only runs while a step is active, and it is clamped at a fixed cap so long
			// stays cannot grow it without bound.
			mNextBlockStepTime += Time.deltaTime;
			if(mNextBlockStepTime > 3.4028235e+37f ){
				mNextBlockStepTime = 3.4028235e+37f;
			}
		}
	}


	void InitNextBlockStep()
	{
		switch(mNextBlockStep){
		case eNBSTEP.INIT:
			Debug.Log("NextBlock step: 初期化 開始");	

			// 次ブロックへ引き継ぐ
			CreateNextBlockTakeoverData();

			// The takeover data is captured first, while this wave's HP and skill state are still
			// intact. Only living players then get a win pose.
			for(int i=0; i<mAlivePlList1.Count; i++){

				AppCharacter chr = mAlivePlList1[i];
				if (chr == null) {
					continue;
				}

				if (chr.isDead (false)) {
					continue;
				}

				// ランダムで勝利モーションに入る
				int rand = GetRandRange(0, 2);
				// Values 0 and 1 map to the two win poses, and anything else falls back to WIN01.
				switch(rand){
				case 0:
					chr.animReq( AnimBase.eANIMNO.WIN01, 0.0f, false );
					break;
				case 1:
					chr.animReq( AnimBase.eANIMNO.WIN02, 0.0f, false );
					break;
				default:
					chr.animReq( AnimBase.eANIMNO.WIN01, 0.0f, false );
					break;
				}
			}

			// クリア演出
			float	distance;
			SystemBase<BattleCameraSystem>.Instance.PlayDemoCamera("Camera_End", out distance);

			// ウェーブクリア SE
			SystemBase<AudioManager2>.Instance.ReqSE("se_StageClear");

			// Written directly to the field, so TAP_WAIT takes over on the next MoveNextBlockStep
			// call, after this frame's INIT handler.
			mNextBlockStepOrder = eNBSTEP.TAP_WAIT;
			break;
		case eNBSTEP.TAP_WAIT:
			Debug.Log("NextBlock step: タップ待ち 開始");	
			break;
		case eNBSTEP.GET_WAIT:
			Debug.Log("NextBlock step: トレジャー回収、プレイヤー復活待ち 開始");
			// Entering GET_WAIT starts the inner pickup machine at REVIVE. The outer handler then
			// drives it every frame.
			OrderGetWaitStep = eGWSTEP.REVIVE;
			break;
		case eNBSTEP.FADEOUT:
			Debug.Log("NextBlock step: フェードアウト(演出) 開始");	

			Camera cam;
			cam = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
			// The effect is removed from whichever camera is current at this moment, before
			// ChangeIn starts the fade out.
			SystemBase<EffectControlSystem>.Instance.RemoveEft(cam.gameObject, "eff_cm_2200_00", 0.0f );

			// フェードアウト
			SystemBase<SceneChangeController>.Instance.ChangeIn();
			break;
		case eNBSTEP.SET:
			Debug.Log("NextBlock step: 配置 開始");
			// Both lists are emptied before the next wave loads, so later code sees only the newly
			// loaded characters.
			mPlList1.Clear();
			mEmList.Clear();

			APEvent_QuestMainMenu.Event_Load_Next_Wave ();
			break;
		case eNBSTEP.WAIT:
			Debug.Log("NextBlock step: 待ち 開始");	
			break;
		case eNBSTEP.FADEIN:
			// Gauges are hidden and everyone is set to KAMAE before ChangeOut starts, so the scene
			// fades in on a still lineup without status bars.
			Debug.Log("NextBlock step: フェードイン(演出) 開始");
			//全キャラのゲージ、ステータスを非表示に
			SetAllChrGaugeVisible(false);

			//全員カマエ
			ReqAllChrKamae();

			//フェードアウト
			SystemBase<SceneChangeController>.Instance.ChangeOut();
			break;
		case eNBSTEP.END:
			Debug.Log("NextBlock step: 終了(メインへ) 開始");
			break;
		}
	}

	void NBstepInit()
	{
		
	}

	/// <summary>
	/// Waits until the wave-clear dialog animation stops, then asks the game-step machine for EXIT.
	/// The NextBlock step itself does not change here.
	/// </summary>
	void NBstepTapWait()
	{
		// リザルト、メッセージ表示演出
		if ( !WaveClearDialogController.getInstance().mAnim.isPlaying ) {
			OrderGameStep = eGSTEP.EXIT;
		}
	}

	void NBstepGetWait()
	{
		MoveGetWaitStep();
	}

	void NBstepFadeOut()
	{
		// Once the fade-out finishes, control returns to the game-step machine through NEXT_BLOCK.
		if(SystemBase<SceneChangeController>.Instance.IsChangeEnd() ){
			OrderGameStep = eGSTEP.NEXT_BLOCK;
		}
	}

	void NBstepSet()
	{
		// Loading starts after half a second in SET. In the same call the step is ordered to WAIT,
		// so the load is queued only once. The callback later moves things on from WAIT.
		if(NextBlockStepTime > 0.5f ){

			//全キャラ挿入完了したら ウェーブ数を見て、敵の数決定
			//エントリーに挿入
			// ローカルコルーチンで記述
			System.Action Callback = () => 
			{
				// Runs after both locations finish. Old assets are unloaded before gauges are set
				// up. Passive skills are applied before the carried-over HP and skill state, so
				// the carried values are written last.
				Debug.Log ("******************************************************UnloadAssets");

				// 古いリソースはアンロード
				LocationEntityBase<QuestMainMenu>.getInstance ().UnloadAssets ();

				// シーン移動せずにリソースのアンロードとロードが完了したので。
				// ゲージ・マーカーの位置決めなどを再設定する。
				SetupGaugeSet ();

				// SPスキルセットは、新EnemyAI系でダメージを計算しているのを参考に、ステータス決定直後に。
				SystemBase<BattleSystem>.Instance.ReflectionPassiveSkill();
			
				// プレイヤーキャラステータス反映
				ReflectionNextBlockTakeoverData();


					// A boss anywhere among the new enemies makes this a boss stage. The first
					// boss found ends the search.
					bool bBossStage = false;
					for (int i=0; i<mEmList.Count; i++) {
						AppCharacter chr = mEmList [i];
						if (chr == null) {
							continue;
						}

						if (chr.IsBoss) {
							bBossStage = true;
							break;
						}
					}
					if (bBossStage) {
						SystemBase<AudioManager2>.Instance.StopBGM ();
						SystemBase<AudioManager2>.Instance.ReqSELoop ("se_Warning");

						SystemBase<SceneChangeController>.Instance.SetWarningEnable(true);

						System.Action Callback2 = () => 
						{
							SystemBase<AudioManager2>.Instance.StopSELoop();
							SystemBase<SceneChangeController>.Instance.SetWarningEnable(false);

							SystemBase<AudioManager2>.Instance.ReqBGM ("bgm_battle_02");

							OrderNextBlockStep = eNBSTEP.FADEIN;
						};

						// For a boss wave, FADEIN is ordered only after the queued 4.2-second
						// warning ends. The looping sound and the warning overlay are stopped at
						// that point. Until then the machine stays in WAIT.
						QueboxCollection.Que.Add ( new QueEntity_Default(Callback2), 4.2f);	// １秒待ち+３秒の演出
					} else {
						OrderNextBlockStep = eNBSTEP.FADEIN;
					}
			};

			Utility.LocationProgressQue(new ILocationEntity[]{
				LocationEntityBase<Quest>.getInstance(),				// このロケーションでレスポンスデータをロード
				LocationEntityBase<QuestMainMenu>.getInstance(),		// このロケーションではレスポンスデータを参照して、必要なアセットをロード
			}, Callback);

			// WAIT has no handler logic, so the machine idles here until the load callback orders
			// FADEIN.
			OrderNextBlockStep = eNBSTEP.WAIT;
		}
	}

	void NBstepWait()
	{
		// 待ち
	}

	void NBstepFadeIn()
	{
		if(SystemBase<SceneChangeController>.Instance.IsChangeEnd() ){
		
			// END is ordered once the fade-in has finished.
			mNextBlockStepOrder = eNBSTEP.END;
		}
	}

	void NBstepEnd()
	{
		bool bBossStage = false;
		if (bBossStage) {
			OrderGameStep = eGSTEP.APPEAR_BOSS;
		} else {
			OrderGameStep = eGSTEP.READY;
		}
	}
	#endregion プロセス次ブロックへ////////////////////////////////////////////////////////////////

	#region プロセス トレジャー回収、プレイヤー復活
	public eGWSTEP GetWaitStep
	{
		get{
			return(mGetWaitStep);
		}
	}
	public eGWSTEP OrderGetWaitStep
	{
		get{
			return(mGetWaitStepOrder);
		}
		set{
			mGetWaitStepOrder = value;
		}
	}

	public float NextGetWaitTime
	{
		get{
			return(mGetWaitStepTime);
		}
	}


	/// <summary>
	/// Uses the same order-latch and timer pattern as MoveNextBlockStep. REVIVE, ROCKET, FALL_UI
	/// and END all share the end handler. Any other step, UNKNOWN included, is logged as an error.
	/// </summary>
	void MoveGetWaitStep()
	{
		if(mGetWaitStepOrder > eGWSTEP.UNKNOWN ){
			
			mGetWaitStep = mGetWaitStepOrder;
			mGetWaitStepOrder = eGWSTEP.UNKNOWN;
			mGetWaitStepTime = 0.0f;
			InitGetWaitStep();
		}
		
		switch(mGetWaitStep){
		case eGWSTEP.REVIVE:
		case eGWSTEP.ROCKET:
		case eGWSTEP.FALL_UI:
		case eGWSTEP.END:
			GWstepEnd();
			break;
		default:		Debug.LogError("MoveGetWaitStep : Unknown Step {0}", mGetWaitStep);	break;
		}
		
		if(mGetWaitStep != eGWSTEP.UNKNOWN ){
			mGetWaitStepTime += Time.deltaTime;
			if(mGetWaitStepTime > 3.4028235e+37f ){
				mGetWaitStepTime = 3.4028235e+37f;
			}
		}
	}

	#endregion プロセストレジャー回収、プレイヤー復活//////////////////////////////////////////////////


	/// <summary>
	/// Stores the reference as given. IsBreakGame and ReflectionBreakGameParam read it later.
	/// </summary>
	public void SetBreakSaveData(BreakParamSaveData savaData){
		mBreakSaveData = savaData;
	}
	public void SetSyncParamData(BreakParamSaveData SyncParamData){
		mSyncParamData = SyncParamData;
	}

	// やり残し系になっているか？
	public bool IsBreakGame(){

		// In the NEWVSPREV game mode a suspended battle is never resumed.
		if (LoaderSetting_Method.IS_GAMEMODE_NEWVSPREV) {
			return false;
		}

		bool isMatchMap  = false;
		bool isMatchPart = false;
		bool isMatchStage= false;
		bool isPlayBattle=false;
		if (mBreakSaveData != null) {
			isMatchMap  	= LocationEntityBase<Quest>.getInstance().categ_number == mBreakSaveData.mapId;
			isMatchPart 	= LocationEntityBase<Quest>.getInstance().stage_number == mBreakSaveData.partId;
			isMatchStage	= LocationEntityBase<Quest>.getInstance().stage_sub_number == mBreakSaveData.questId;
			isPlayBattle 	= mBreakSaveData.IsPlayBattle;
		}

		// Resume only when save data exists, matches the current quest's category, stage and sub
		// number, and was saved mid-battle. A null save leaves every check false.
		if (isMatchMap && isMatchPart && isMatchStage &&isPlayBattle) {
			return true; 
		}

		return false;
	}

	/// <summary>
	/// Rebuilds a suspended battle from mBreakSaveData, which must be non-null. Players are handled
	/// first: entry, deck, slots, positions, conditions and buffs. initEntryAfter comes next, then
	/// enemies, kill records and the random seed, and last any half-built linked attack. The
	/// per-player arrays are indexed by mPlList1 position, so they must be at least that long.
	/// </summary>
	public void ReflectionBreakGameParam(){

		if (mBreakSaveData.firstGameStart != 0) {
			// Any nonzero firstGameStart marks a first start. Both flags are raised before the
			// rebuild begins.
			mFirstGameStart = true;
		}
		mBreakGameStart = true;
			
			
		// ========================================
		// 一旦持ち駒を戻す
		// ========================================
		initEntryBefore();		// プレイヤーをデッキに戻し、Entryを初期化
			
		// ========================================
		// スコアランク
		// ========================================
		for (int i=0; i<5; i++) {
			// Exactly five score ranks are copied, so the saved array needs at least five entries.
			mScoreRank[i] = mBreakSaveData.ScoreRank[i];
		}

		// ========================================
		// ウェーブ
		// ========================================
		EnemyControlSystem.Instance.mWave = mBreakSaveData.WaveNum;			// デフォルトでは１

		// ========================================
		// 出撃メンバー
		// ========================================
		PlListEntry.Clear ();

		// とりあえず、味方のみID
		for( int i=0; i<mBreakSaveData.EntryIdx.Count(); i++ ) {

			// Entry indices past the player list are skipped. Restored entrants are activated with
			// their status and power labels shown, and bit 1u of mChrF is cleared.
			if (mBreakSaveData.EntryIdx[i] >= mPlList1.Count) {
				continue;
			}


			AppCharacter chr = mPlList1[mBreakSaveData.EntryIdx[i]];
			PlListEntry.Add( chr );

			// Entryには入れるが、HPゲージも名前も移動後とかじゃないと表示しないように
			// Entryは都合がよいので、最後に移す初期化で使う
			chr.gameObject.SetActive (true);
			chr.mStatusBaseObj.SetActive (true);
			chr.mPowerLabel.SetActive( true );
			Utility.clrFLAG( ref chr.mChrF, 1u );

		}
		PlListDeck.Clear ();
		// とりあえず、味方のみID
		for( int i=0; i<mBreakSaveData.DeckIdx.Count(); i++ ) {
			Debug.Log ("DECK[{0}/{1}] == {2}/{3}", i, mBreakSaveData.DeckIdx.Count (), mBreakSaveData.DeckIdx [i], mPlList1.Count);

			// Deck members are restored the same way but deactivated, so only entrants are
			// visible.
			if (mBreakSaveData.DeckIdx[i] >= mPlList1.Count) {
				continue;
			}

			AppCharacter chr = mPlList1[mBreakSaveData.DeckIdx[i]];
			PlListDeck.Add( chr );
			chr.gameObject.SetActive (false);
		}
		Debug.Log ("-- PlListDeck -- {0}", PlListDeck.Count);

		// ポジション
		for( int i=0; i<mPlList1.Count; i++ ) {
			// A negative slot index means the player had no slot. Indices past the slot array are
			// also ignored.
			if( mBreakSaveData.PlayerPosIdx[i] < 0 ) {
				continue;
			}
			if (mBreakSaveData.PlayerPosIdx [i] >= mvPlListEntry.Count()) {
				continue;
			}

			AppCharacter chr = mPlList1[i];
			if (chr == null) {
				continue;
			}
			
			// Each placed player fills its slot, and that slot number is taken out of
			// mvPlListEntryNo, the list of free slot numbers.
			mvPlListEntry[ mBreakSaveData.PlayerPosIdx[i] ] = chr;
			for (int j = 0; j < mvPlListEntryNo.Count (); j++) {
				if (mvPlListEntryNo [j] == mBreakSaveData.PlayerPosIdx [i]) {
					mvPlListEntryNo.RemoveAt (j);
				}
			}
		}

			for( int i=0; i<mPlList1.Count; i++ ) {
				AppCharacter chr = mPlList1[i];
				if (chr == null) {
					continue;
				}

				// 位置
				chr.transform.position = mBreakSaveData.PlayerPos[i];

				// ステータス
				chr.SPSkillKeepTurn = mBreakSaveData.PlayerSPSkillKeepTurn[i];
				chr.mIsUseSPSkill = mBreakSaveData.PlayerIsUseSPSkill[i];

				// The condition is reset to NONE first. A saved nonzero condition is then
				// reapplied through ReqChangeCondition with its remaining turns, so its usual side
				// effects run.
				chr.mCondition = ChrDefine.eCondition.NONE;
				// 状態異常・バフ状態系は、ReqChangeConditionを撲殺ぎで対筋縄でいくように。
				if( mBreakSaveData.PlayerCondition[i] != 0 ) {
					chr.ReqChangeCondition((ChrDefine.eCondition)mBreakSaveData.PlayerCondition[i] , mBreakSaveData.PlayerConditionTurn[i]);
				}

				// Saved buffs are added to the list already present, each with its icon shown. A
				// null saved list clears the character's buffs.
				if( mBreakSaveData.PlayerBufListArray[i] != null ) {
					List<BreakParamSaveData.CharaStatus> statusList = mBreakSaveData.PlayerBufListArray[i];
					foreach( BreakParamSaveData.CharaStatus status in statusList ) {
						AppCharacter.CharaStatus _status = new AppCharacter.CharaStatus();
						_status.mBufStatus = (ChrDefine.eStatus)status.mBufStatus;
						_status.mBufTurn = status.mBufTurn;
						_status.mRate = status.mBufRate;
						chr.mBufStatusList.Add( _status );

						// バフアイコンを表示する
						chr.ReqShowStatusIcon(_status.mBufStatus);
					}
				}
				// バフデバフなし
				else {
					chr.mBufStatusList.Clear();
				}
			}

			// Battle totals are restored before initEntryAfter, which shows and initializes the
			// entrants.
			mPlayerHitPoint	= mBreakSaveData.PLHitPoint;
			mFeverPoint = mBreakSaveData.PLFeverPoint;
			mPlTurnNum	 = mBreakSaveData.PlTurnNum;
			AttackResult	 = mBreakSaveData.AttackResult;
			DefenceResult	 = mBreakSaveData.DefenceResult;
			TotalGivenDmg	 = mBreakSaveData.TotalGivenDmg;
			TotalRecevDmg	 = mBreakSaveData.TotalRecevDmg;

			initEntryAfter ();		// Entryのキャラを表示して初期化

			// ========================================
			// 敵パラメータ反映
			// ========================================
			for( int i=0; i<EmList.Count; i++ ) {
				AppCharacter chr = EmList[i];
				if (chr == null) {
					continue;
				}
				// 位置
				chr.transform.position	= mBreakSaveData.EnemyPos[i];
				chr.transform.rotation = mBreakSaveData.EnemyDir[i];

				// ステータス
				chr.mAtkTurn = mBreakSaveData.EnemyAtkCount[i];
				// An enemy saved at 0 HP or less gets bit 16u of mChrF. That bit keeps it out of
				// the re-entry below.
				chr.Status.HitPoint = mBreakSaveData.EnemyLife[i];
				if( chr.Status.HitPoint <= 0 ) {
					Utility.orFLAG( ref chr.mChrF, 16u );
				}

				Debug.Log ("eEnemy  {0}/{1}/{2}", i, EnemyControlSystem.Instance.mWave-1, chr.mEntryIdx);

				// Entry
				if( EnemyControlSystem.Instance.mWave-1 == chr.mEntryIdx ) {
					// Only enemies whose mEntryIdx equals wave - 1 and lack bit 16u re-enter. At
					// wave 3 that means mEntryIdx 2. They get bit 536870912u set and bit 1u
					// cleared, and their condition, AI, move and attack types are restored.
					Debug.Log ("Enemy ReEntry {0}", chr);
					if (!Utility.tstFLAG (chr.mChrF, 16u)) {
						Debug.Log ("Enemy ReEntry OK{0}", chr);
						Utility.orFLAG (ref chr.mChrF, 536870912u);
						Utility.clrFLAG (ref chr.mChrF, 1u);
						chr.gameObject.SetActive (true);

						chr.mCondition = (ChrDefine.eCondition)mBreakSaveData.EnemyCondition[i];
						chr.CureTurn = mBreakSaveData.EnemyConditionTurn[i];

						chr.mEnemyAIType = mBreakSaveData.EnemyNowAIType[i];
						chr.mEnemyMoveType = mBreakSaveData.EnemyNowMoveType[i];
						// 移動用の処理関数をセット
						chr.SetMoveDelegate(chr.mEnemyMoveType);

						chr.mEnemyAttackType = mBreakSaveData.EnemyNowAtkType[i];

						if( mBreakSaveData.EnemyBufListArray[i] != null ) {
							List<BreakParamSaveData.CharaStatus> statusList = mBreakSaveData.EnemyBufListArray[i];
							foreach( BreakParamSaveData.CharaStatus status in statusList ) {
								AppCharacter.CharaStatus _status = new AppCharacter.CharaStatus();
								_status.mBufStatus = (ChrDefine.eStatus)status.mBufStatus;
								_status.mBufTurn = status.mBufTurn;
								_status.mRate = status.mBufRate;
								chr.mBufStatusList.Add( _status );

								// バフアイコンを表示する
								chr.ReqShowStatusIcon(_status.mBufStatus);
							}
						}
						// バフデバフなし
						else {
							chr.mBufStatusList.Clear();
						}
						// 方向
						Transform	tr = chr.transform.FindChild("anim");
						if (tr) {
							// 回転値をリセット。
							tr.rotation = Quaternion.Euler( 90.0f, 0.0f, 0.0f );

							// The "anim" child is activated with all its children off. Only the
							// child named by mAnimDir plus "move" is switched back on and stored
							// as the current animation object. If that child is absent, the next
							// line throws.
							tr.gameObject.SetActive (true);
							NGUITools.SetActiveChildren( tr.gameObject, false );	//	progressバーが見えなくなるので、子はアクティブにしない
							tr = tr.FindChild( chr.mAnimDir+"move" );
							tr.gameObject.SetActive( true );
							chr.mNowAnimObj = tr.gameObject;			//	ここでアニメーション向きを代入しなおし								
						}


						// Only re-entered enemies join EmEntryList. Others keep their position and
						// HP but stay out of the entry list.
						EmEntryList.Add( chr );

					}
				}
			}

			// キルエネミーデータ
			// キルデータ上書き
			for( int i=0; i<mBreakSaveData.KillEmDataNameList.Length; i++ ) {
				string name = mBreakSaveData.KillEmDataNameList[i];
				int money = mBreakSaveData.KillEmDataMoneyList[i];
				int tre = mBreakSaveData.KillEmDataTreasureKindList[i];
				int wave = mBreakSaveData.KillEmDataDeadWaveList[i];

				AddKillEmData( name, money, tre, wave );
				SystemBase<BattleSystem>.Instance.AddGetMoney( money );

				// 次ウェーブにて持ち帰るトレジャーの数を取得。
				if (wave < StepLoaderController.instance.dataclass.current) {
					// Every kill record is replayed and its money added again. A treasure counts
					// toward the pickup total only if its wave is earlier than the loader's
					// current wave.
					SystemBase<BattleSystem>.Instance.mGetTreasureCnt++;
				}
			}


			// ========================================
			// 乱数
			// ========================================

			// バトルカメラはポジションいじるので、これは絶対ここ。メリットはない
			ReturnToOriginAtk2 ();

			// The seed is restored after ReturnToOriginAtk2, so nothing that moves characters
			// there can consume the restored sequence.
			mRandomSeed = mBreakSaveData.mRandomSeed;


			// ========================================
			// 連携攻撃系   安定はしている
			// ========================================

			if( mBreakSaveData.AttackIdx.Count() != 0 ) {
				mAttackStartChr = PlList1[mBreakSaveData.AttackIdx[0]];

				for( int i=0; i<mBreakSaveData.AttackIdx.Count(); i++ ) {
					AppCharacter chr = PlList1[mBreakSaveData.AttackIdx[i]];
					// Saved attackers are replayed in groups of three. Position 0 starts a group,
					// 1 adds, and 2 adds and fixes the attack range. Five indices a to e give a
					// start, b add, c add and fix, d start, e add, which leaves the second group
					// open as it was saved.
					int j = i % 3;
					switch( j ) {
					case 0:
						// 連携攻撃セットアップ
						startInputTriangleData (chr);
						break;
					case 1:
						addTriangleChrData (chr);
						break;
					case 2:
						// 連携３人目の場合。
						addTriangleChrData (chr);
						// 攻撃範囲を確定します
						addTriangleAttackTeamData ();
						break;
					}
				}
			}
	}
		
	/// <summary>
	/// Clears mIsSync, which ReqReflectionSyncParam sets, so the synced data is applied only once.
	/// </summary>
	public void ReflectionSyncParam (){

		// ReflectionBreakGameParam()で使っているので、無効化させる必要がある。
		mIsSync = false;
	}
	// 実行するタイミングがバトルシーン上に存在して、バトルシーンを使わないやり方がないので、
	// Excute系の書き方になる。
	public void ReqReflectionSyncParam (){
		// A clone is stored, so later changes to mSyncParamData do not reach the save data.
		// IsBreakGame then judges by the synced data.
		mBreakSaveData = mSyncParamData.Clone();	// mBreakSaveDataはやり残し時になっているかどうかの判定にもつかうので、入れ替えてしまう。
		mIsSync = true;
	}
		
		
		/// <summary>
		/// Snaps a direction to whole degrees of yaw. The angle comes from Atan2(x, z) and is
		/// floored, and the result is a unit vector in the XZ plane with y dropped. (1, 0, 1) gives
		/// 45 degrees and about (0.707, 0, 0.707). A zero vector gives forward.
		/// </summary>
		public static Vector3 ClampDirAng(Vector3 dir) {

			// 進行方向を求める
			var targetDirAngY = Mathf.Atan2( dir.x, dir.z );	//	極座標変換　→　xとyのベクトル値を渡すと、アークタンジェントを返してくれる
			targetDirAngY = Mathf.Floor(targetDirAngY*Mathf.Rad2Deg);

			Quaternion	qua = Quaternion.Euler(0f, targetDirAngY, 0f);
			return( qua * Vector3.forward );
		}

		/// <summary>
		/// Truncates each component with RoundDown, so equal inputs give equal positions to three
		/// decimals.
		/// </summary>
		public static Vector3 ClampPos(Vector3 pos) {
			pos.x = RoundDown(pos.x);
			pos.y = RoundDown(pos.y);
			pos.z = RoundDown(pos.z);
			return( pos );
		}

		public static float RoundDown(float fvalue){
			const int ROUND_DOWN = 3;
			float rate = Mathf.Pow(10, ROUND_DOWN);
			// Truncates toward zero at three decimals. 1.23456 becomes 1234.56, then 1234, then
			// 1.234. -1.23456 becomes -1234.56, is raised to -1234, and ends as -1.234.
			return (fvalue > 0) ? (Mathf.Floor(fvalue*rate)/rate) : (Mathf.Ceil(fvalue*rate)/rate);
		}
}
