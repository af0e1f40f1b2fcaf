/*
 * Battle-screen helpers for one partial of BattleSystem: damage pop-ups over enemies, filling and
 * opening the status window for a character, per-turn refresh of player and enemy conditions, a
 * player damage-cut that expires by turns or by uses, score-based rank changes that request
 * teacher expressions, team-skill detection from party makeup, telop playback with delayed
 * callbacks, and tutorial step tracking. The damage-cut fields are set by setPlayerDamageCut,
 * marked as used by getPlayerDamageCutParam and advanced by movePlayerDamageCutStep. Every Telop*
 * method routes through CallTelop with mControllerTelop, so CreateCtrlTelop has to run before any
 * of them. SetRankStatus resets mRank, and RankUpdate compares each new rank against it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public partial class BattleSystem : SystemBase<BattleSystem>
{
    void CreateDamageLabelToEnemy(int point, AppCharacter _enemy)
    {
		// Only objects tagged "Enemys" get a label. The next check skips the call while an object
		// named after the enemy plus "_dmg_label" exists, so at most one such label is shown per
		// enemy.
		if(_enemy.tag != "Enemys") return;
		if(GameObject.Find(_enemy.gameObject.name + "_dmg_label")) return;

		// The label shows the magnitude only, so -120 and 120 both display 120.
		var outpoint = point >= 0 ? point : point * -1;
		var msg = string.Format(LabelingGetter.add_damage_string_forplayer, outpoint);
		var type = AppLabeling.BouceType.Enemy_Damage;
		// The camera is passed as a delegate, so AppLabeling gets whichever camera is current when
		// it calls it, not the one current now.
		var lambdalist = new Func<Camera>(()=>{return SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();});					
		AppLabeling.View(_enemy.gameObject, msg, type, lambdalist);		
	}

	/// <summary>
	/// Returns true only when the "statuswindow" child is found under the battle UI root. Each
	/// field is filled only if its named child exists, so a missing child leaves that part as it
	/// was.
	/// </summary>
	bool ShowMedalStatusSetting(AppCharacter _chr)
	{
		var root_delete = false;
        var chr = _chr;
        
		const string root_path = "QuestMainMenu/UILayer/Panel/BattleUI";
		var root = GameObject.Find(root_path).transform;
		if (root)
		{
			var obj = root.FindChild("statuswindow");
			if (obj)
			{
				//-----------------------------------------
				// タイプ
				//-----------------------------------------
				var param = obj.FindChild("type");
				if (param)
				{
					param.GetComponent<UISprite>().spriteName = ChrDefine.GetAttackTypeIcon(chr.mAttackType);
				}
				
				//-----------------------------------------
				// 名前
				//-----------------------------------------
				param = obj.FindChild("name");
				if (param)
				{
					param.GetComponent<UILabel>().text = chr.mChrName;
				}
				
				//-----------------------------------------
				// 属性
				//-----------------------------------------
				param = obj.FindChild("Properties");
				if (param)
				{
					param.GetComponent<UISprite>().spriteName = ChrDefine.GetElementTypeIcon(chr.mElement);
				}
				
				//-----------------------------------------
				// レベル
				//-----------------------------------------
				param = obj.FindChild("Lv.");
				if (param)
				{
                    param.GetComponent<UILabel>().text = chr.mLevel.ToString();
                }
				
				//-----------------------------------------
				// HP
				//-----------------------------------------
				param = obj.FindChild("HP");
				if (param)
				{
					param.GetComponent<UILabel>().text = chr.Status.HitPointMax.ToString();
				}

				//-----------------------------------------
				// かかるターン数(仮 欠落時間)
				//-----------------------------------------
				param = obj.FindChild("time");
				// The "time" label is filled from mKillPower.
				if (param)
				{
                    param.GetComponent<UILabel>().text = chr.mKillPower.ToString();
                }

				//-----------------------------------------
				// 攻撃力
				//-----------------------------------------
				param = obj.FindChild("attack");
				if (param)
				{
					param.GetComponent<UILabel>().text = chr.AttackOrigin.ToString();
				}

				//-----------------------------------------
				// スキル名
				//-----------------------------------------
				param = obj.FindChild("skill");
				if (param)
				{
					param.GetComponent<UILabel>().text = chr.mSPSkillName;
				}
				
				//-----------------------------------------
				// スキルの説明
				//-----------------------------------------
				param = obj.FindChild("description");
				if (param)
				{
					param.GetComponent<UILabel>().text = chr.mSPSkillText;
				}

                //-----------------------------------------
                // ボスアイコン
                //-----------------------------------------
                param = obj.FindChild("stand");
                if (param)
                {
                    var sprite = param.GetComponent<UISprite>();
                    // The atlas is loaded by character type under the key "atlas_" plus that type,
                    // and the standing sprite is always "stand_00".
                    sprite.atlas = BattleResManager.Instance.GetLoadResource(chr.ChrType, "atlas_" + chr.ChrType).GetComponent<UIAtlas>();
                    sprite.spriteName = "stand_00";
                }

                // The window is activated only after every field is filled, so it never opens
                // showing the previous character's values.
                obj.gameObject.SetActive(true);

				var anim = obj.GetComponent<Animator>();
				if (anim)
				{
					anim.Play("Base Layer.UI_parts_anim_statuswindow@in");
				}

				Debug.Log("Status Setting Complete");

				root_delete = true;

			}
		}

		return root_delete;
        
	}

	public bool CheckEnemyDmgLabelUpdated()
	{
		// Returns true when no enemy entry has mFlgDmgUpdate set, and also when the list is empty.
		var ret = true;

		foreach (var em in mEmEntryList)
		{
			if(em.mFlgDmgUpdate)
			{
				ret = false;
				break;
			}
		}

		return ret;
	}

	private void AllPlayerStatusUpdate()
	{
		foreach (var pl in mPlListEntry)
		{
			//--------------------------------------
			// 情報を更新
			//--------------------------------------
			pl.StatusConditionUpdate();

			//--------------------------------------
			// 全被弾フラグをオフ
			//--------------------------------------
			pl.mFlgCriticalForce = false;
			// Both critical flags are cleared right after each player's condition update, so they
			// only last for the turn that set them.
			pl.mFlgCritical = false;
		}
	}

	/// <summary>
	/// エネミー全体の状態異常をUpdate
	/// </summary>
	private void AllEnemyStatusUpdate()
	{
		foreach (var em in mEmEntryList)
		{
			if(em == null){ continue; }

			//--------------------------------------
			// 稼働していなければ
			// 情報を取得してしない
			//--------------------------------------
			if(!Utility.tstFLAG(em.mChrF, 536870912u))
			{
				continue;
			}

			if(Utility.tstFLAG(em.mChrF, 16u))
			{
				continue;
			}

			//--------------------------------------
			// 状態異常更新
			//--------------------------------------
			em.StatusConditionUpdate();

			//--------------------------------------
			// エロフラグオフ
			//--------------------------------------
			em.mFlgEnemyEro = false;


			//--------------------------------------
			// ダメージ初期化
			//--------------------------------------
			em.mTotalDmg = 0;
		}
	}

	private void tanakadebug()
	{
		// Key X removes all items. Key Z lowers mAtkTurn by one for every enemy that has the
		// 536870912 flag bit and is not dead.
		if(Input.GetKeyDown(KeyCode.X))
		{
			DeleteItem();
		}

		if(Input.GetKeyDown(KeyCode.Z))
		{
			foreach(var em in EmList)
			{
				if(em == null){ continue; }

				//--------------------------------------
				// 稼働していなければ
				// 情報を取得してしない
				//--------------------------------------
				if(!Utility.tstFLAG(em.mChrF, 536870912u))
				{
					continue;
				}

				if((em.isDead(false) == true))
				{
					continue;
				}

				//--------------------------------------
				// ターン減らす
				//--------------------------------------
				em.mAtkTurn--;
			}

			Debug.Log("enemy turn progress...");
		}

		Debug.EftDebug();
	}

	/// <summary>
	/// Destroy only takes effect at the end of the frame, but mItemList is emptied at once, so the
	/// list and the scene can differ until then.
	/// </summary>
	public void DeleteItem()
	{
		var listitems = GameObject.FindGameObjectsWithTag("Items");

		foreach(var item in listitems)
		{
			GameObject.Destroy(item);	
		}

		mItemList.Clear();
	}

	public bool CheckTapStage()
	{
		//--------------------------------------
		// ステージをタップすると
		// フィールドに貼られているボディの位置を取る
		// Colliderを発生している
		// ある程度の範囲内から出ていたら
		// 攻撃の準備をしない
		//--------------------------------------
		const float range = 9;

		bool rt = false;
		
		if (Input.GetMouseButton(0))
		{
			Vector3 clickPos = Input.mousePosition;
			// The camera's height is used as the depth for ScreenToWorldPoint, which puts the
			// point on the ground plane only when the camera looks straight down.
			clickPos.z = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera().transform.position.y;
			Vector3 tagPos = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera().ScreenToWorldPoint(clickPos);
			tagPos.y = 0;

			if(Mathf.Abs(tagPos.z) < range)
			{
				rt = true;
			}
		}

		return rt;
	}

	/// <summary>
	/// プレイヤーダメージカットを設定する
	/// </summary>
	public void setPlayerDamageCut(float param, int turn, int cnt)
	{
		mbPlayerDmgCut = true;
		mfPlayerDmgCutParam = param * 0.01f;
		miPlayerDmgCutTurn = turn;
		miPlayerDmgCutCnt = cnt;
		Debug.Log("setPlayerDamageCut {0} {1} {2}", mfPlayerDmgCutParam, miPlayerDmgCutTurn, miPlayerDmgCutCnt);
	}
	
	/// <summary>
	/// カットするパーセンテージを返す
	/// 内部で行っているかのフラグをtrueにする
	/// </summary>
	public float getPlayerDamageCutParam()
	{
		if(mbPlayerDmgCut == false)
		{
			return 0.0f;
		}

		mbPlayerDmgCutExec = true;
		return mfPlayerDmgCutParam;
	}

	/// <summary>
	/// In turn mode each call lowers the turn count. With turn 2 the cut survives one call and ends
	/// on the second; turn 0 ends on the first. In use-count mode a call spends a use only if the
	/// cut was applied since the last step. With cnt 2 it ends after two applied steps. Ending
	/// resets all four fields to their inactive values.
	/// </summary>
	public void movePlayerDamageCutStep()
	{
		if(mbPlayerDmgCut == false)
		{
			return;
		}

		if(miPlayerDmgCutTurn <= -1)
		{
			// エフェクトを行うタイミングのストップをしていたら回数を減らす
			if(mbPlayerDmgCutExec == false)
			{
				return;
			}

			miPlayerDmgCutCnt--;

			// 回数が0以下になったらダメージカットを辞める
			if(miPlayerDmgCutCnt <= 0)
			{
				mbPlayerDmgCut = false;
				mfPlayerDmgCutParam = 0;
				miPlayerDmgCutCnt = -1;
				miPlayerDmgCutTurn = -1;
			}
		}
		else
		{
			// ターンを減らす
			miPlayerDmgCutTurn--;
			
			// ターンが0以下になったらダメージカットを辞める
			if(miPlayerDmgCutTurn <= 0)
			{
				mbPlayerDmgCut = false;
				mfPlayerDmgCutParam = 0;
				miPlayerDmgCutCnt = -1;
				miPlayerDmgCutTurn = -1;
			}
		}

		// The applied flag is cleared every step, so a use is counted at most once per step
		// however often the param was read.
		mbPlayerDmgCutExec = false;
	}

	/// <summary>
	/// Yields once per frame while the Animation plays, then destroys the object. With no Animation
	/// component, the object is destroyed on the coroutine's first step.
	/// </summary>
	private IEnumerator UpdateTeamSkillLogo(GameObject _obj)
	{
		var anim = _obj.GetComponent<Animation>();
		
		if(anim)
		{
			while(anim.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		
		GameObject.Destroy(_obj);
		Debug.Log("destroy");
	}

	// 表情変化リクエスト
	public void ReqChangeTeacherFace(eFacePattern _face)
	{
		// Only records the pattern and raises mFlgReqKoroFaceAnim; nothing here applies the
		// expression.
		mReqFace = _face;
		
		mFlgReqKoroFaceAnim = true;
	}

	//----------------------------------------------
	// ターンの始まり初期にランクを初期化する
	//----------------------------------------------
	private void SetRankStatus()
	{
		mRank = 1;
	}

	private void RankUpdate()
	{
		// mScoreRank[1] to [4] act as ascending thresholds, and index 0 is never read. With
		// thresholds 100, 200, 300, 400, a score of 250 gives rank 3.
		var score = mAttackResult - mDefenceResult;
		var new_rank = 1;
		if (score >= mScoreRank[4])
		{
			new_rank = 5;
		}
		else if (score >= mScoreRank[3])
		{
			new_rank = 4;
		}
		else if (score >= mScoreRank[2])
		{
			new_rank = 3;
		}
		else if (score >= mScoreRank[1])
		{
			new_rank = 2;
		}
		else
		{
			new_rank = 1;
		}

		// A lower rank than before requests NAME, a higher rank requests DERE, and an unchanged
		// rank requests nothing.
		var diff = mRank - new_rank;
		if (diff > 0)
		{
			ReqChangeTeacherFace(eFacePattern.NAME);
		}
		else if (diff < 0)
		{
			ReqChangeTeacherFace(eFacePattern.DERE);
		}

		mRank = new_rank;
	}

	public string TextColoring(string _str, bool _flgbl = false)
	{

		System.Text.StringBuilder strCol = new System.Text.StringBuilder(_str);

		//--------------------------------------
		// 1文字目はそのまま
		// 2文字目を赤字
		// 3文字目以降は元の色
		//--------------------------------------
		strCol.Insert(2, "[-]");
		strCol.Insert(1, "[FF0000]");

		var str = strCol.ToString();

		if(_flgbl)
		{
			str = "[000000]" + str;
		}

		return str;
	}

	private bool chkMakedTriangle(AppCharacter atkChr0 = null, AppCharacter atkChr1 = null, AppCharacter atkChr2 = null)
	{
		// PlAttackTeamList is read in blocks of three. The method returns true if any block holds
		// all three given characters in any order. For a list A,B,C,D,E,F and arguments E,D,F, the
		// second block matches.
		var atkChr = new AppCharacter[3] { atkChr0, atkChr1, atkChr2 };
		if (PlAttackTeamList.Count > 2)
		{
			for (int p = 0; p < PlAttackTeamList.Count; p += 3)
			{
				var item = new int[3] { 0, 0, 0 };
				for (int i = 0; i < 3; ++i)
				{
					for (int j = 0; j < 3; ++j)
					{
						if (atkChr[j] == PlAttackTeamList[p + i])
						{
							item[j] = 1;
						}
					}

				}

				if (item[0] == 1 && item[1] == 1 && item[2] == 1)
				{
					return true;
				}
			}

		}

		return false;
	}

	//--------------------------------------------
	// ランダムな位置にエフェクトを出現させます(シェア用に使用)
	//--------------------------------------------
	public void CreateEftRandomPos(string _eftname)
	{
		//--------------------------------------
		// 光魔法とかで使ってるけど
		// 関数化した
		//--------------------------------------
		var obj = new GameObject("obj");
		obj.layer = LayerMask.NameToLayer("Layer3D");
		var pos = new Vector3(GetRandRange(-7.5f,7.5f),SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT, GetRandRange(-7.5f,7.5f));
		obj.transform.position = pos;
		
		SystemBase<EffectControlSystem>.Instance.CreateEft(obj, _eftname, "Joint2");
		GameObject.Destroy(obj);
	}

	//-------------------------------------
	// チームスキルの作成
	//-------------------------------------
	public void CreateTeamSkill()
	{
		Debug.Log("TeamSkillList create... start");

		// チームスキル取得
		List<TeamSkillSetting> m_lsit = new List<TeamSkillSetting>(TeamSkillSetting.GetAll().Values);

		// プレイヤーチーム取得
		Dictionary<string, PlayerSetting> m_Pl = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll();
		Debug.Log(m_Pl.Count);
		// プレイヤーチームアセット格納
		var playerlist = new List<AppCharacter>();
		foreach(var chr in mPlList1)
		{
			playerlist.Add(chr);
		}
		
		// Distinct makes a character asset that appears twice in the party count once toward a
		// team skill.
		var players = playerlist.Select(x => x.ChrAsset).Distinct();

		// チームスキルリスト作成
		for (int i = 0; i < m_lsit.Count; ++i)
		{
			var chrdate = m_lsit[i];
			var ary = chrdate.team_skill_chara_id.Split(',');

			if(ary.Length <= 0){ continue; }

			int j = 0;
			// Party assets are matched against "chara_" plus each comma-separated id, counting at
			// most one id per asset. On the third match the skill is added and both loops stop, so
			// each skill is added once per call. For ids "1,2,3,4" and a party of chara_1, chara_3
			// and chara_4, the skill is added.
			foreach (var player in players)
			{
				for (int k = 0; k < ary.Length; ++k)
				{
					if (player == "chara_" + ary[k])
					{
						++j;

						//--------------------------------------
						// 指定したキャラを3人以上パーティーにいたら
						// チームスキルが発動する
						//--------------------------------------
						if (j >= 3)
						{
							Debug.Log("skill add...");

							//--------------------------------------
							// リストへ格納
							//--------------------------------------
							mTeamSkillList.Add(chrdate);
						}

						break;
					}
				}

				if (j >= 3)
				{
					break;
				}
			}
		}

		Debug.Log("TeamSkillList create... end");
		Debug.Log("Create TeamSkill Count... {0}", mTeamSkillList.Count);
	}


	//--------------------------------------------
	// テロップ制御の作成
	//--------------------------------------------
	public void CreateCtrlTelop()
	{
        //デフォルト
		mControllerTelop = gameObject.AddComponent<ActionTelopDefault>();
	}

	/// <summary>
	/// Plays the telop by its enum name and attaches a new Timer that runs the action after
	/// mTurnWaitTime. For Telop.None nothing plays, the action never runs, and null is returned.
	/// </summary>
	public AttackMenusetting_Getter CallTelop(IActionTelop telop, TelopDefines.Telop telopname, Action action)
	{
		
		Debug.Log("CallTelop : {0},{1}", telop, telopname);
		
		if(telopname != TelopDefines.Telop.None)
		{
			telop.Play(telopname.ToString());
			var t = gameObject.AddComponent<Timer>();
			t.WaitForCallback(mTurnWaitTime, action);
			return new AttackMenusetting_Getter(string.Format(ActionTelopDefault.telop_style_name, telopname.ToString()));
		}
		else
		{
			return null;
		}	
	}
	
	public AttackMenusetting_Getter TelopGameStart(Action action)
	{
		return CallTelop(mControllerTelop, TelopDefines.Telop.GameStart, action);
	}

	public AttackMenusetting_Getter TelopPlayer(Action action)
	{
		return CallTelop(mControllerTelop, TelopDefines.Telop.Player, action);
	}
	
	public AttackMenusetting_Getter TelopGameOver(Action action)
	{
		return CallTelop(mControllerTelop, TelopDefines.Telop.GameOver, action);	
	}
	
	public AttackMenusetting_Getter TelopRetire(Action action)
	{
		return CallTelop(mControllerTelop, TelopDefines.Telop.Retire, action);
	}
	
	public AttackMenusetting_Getter TelopGameClear(Action action)
	{
		return CallTelop(mControllerTelop, TelopDefines.Telop.GameClear, action);
	}

	public AttackMenusetting_Getter TelopGameEnemy(Action action)
	{
		return CallTelop(mControllerTelop, TelopDefines.Telop.Enemy, action);
	}

	/// ボス出現予告
	public AttackMenusetting_Getter TelopAppearBoss(Action action)
	{
		return CallTelop(mControllerTelop, TelopDefines.Telop.AppearBoss, action);
	}

	/// VS情報
	public AttackMenusetting_Getter TelopVSInfo(Action action)
	{
		return CallTelop(mControllerTelop, TelopDefines.Telop.VSInfo, action);
	}
	
	public AttackMenusetting_Getter TelopCutIn(Action action, AppCharacter Chr)
	{
		// Finds Chr's index in mPlList1, and the last match wins. A character that is not found,
		// or one at index 4 or above, falls back to Cutin_Player01.
		var now_num = 0;
		for (int i = 0; i < mPlList1.Count; ++i)
		{
			var chr = mPlList1[i];
			
			if(chr == null){ continue; }
			
			if(Chr == chr)
			{
				now_num = i;
			}
		}
		TelopDefines.Telop temp_telop_name = TelopDefines.Telop.Cutin_Player01;

		switch (now_num)
		{
			case 0: temp_telop_name = TelopDefines.Telop.Cutin_Player01; break;
			case 1: temp_telop_name = TelopDefines.Telop.Cutin_Player02; break;
			case 2: temp_telop_name = TelopDefines.Telop.Cutin_Player03; break;
			case 3: temp_telop_name = TelopDefines.Telop.Cutin_Player04; break;
		}

		return CallTelop(mControllerTelop, temp_telop_name, action);
	}

	public AttackMenusetting_Getter TelopCutInBreakShot(Action action)
	{
		return CallTelop(mControllerTelop, TelopDefines.Telop.Cutin_BreakShot, action);
	}

	public AttackMenusetting_Getter TelopWaveCutIn(Action action)
	{
		return CallTelop(mControllerTelop, TelopDefines.Telop.Wave, action);
	}

	void setUpTutorial()
	{
		//スターてイベント
		if (!LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) return;

		// mSetUP makes the setup run once, and only on the first tutorial stage. The account step
		// is written only while the stored step is below 64, so a saved step at or above 64 is
		// left as it is.
		if (mSetUP) return;
		mSetUP = true;
		if (Account.getTutorial.Step < 64)
		{
			Account.SetTutorialStep((int)Account.eTutorialStep.BATTLE_START);
		}
		mTutorialStep = Account.eTutorialStep.BATTLE_START;
		mTutorialStepBattle = Account.eTutorialStep.BATTLE_START;
		SystemBase<TutorialWindowController>.Instance.updateStep();
	}

	void updateTutorialStepTime()
	{
		//スターてイベント
		if (!LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) return;

		mTutorialStepTime += Time.deltaTime;
		// The step timer grows by frame time and is clamped at a fixed ceiling.
		if (mTutorialStepTime > 3.4028235e+37f)
		{
			mTutorialStepTime = 3.4028235e+37f;
		}
	}
	void setTutorialStep(Account.eTutorialStep now, Account.eTutorialStep next)
	{
		// The step advances only from the expected current step, so a call made out of order does
		// nothing. The timer restarts on every advance, but only the six steps checked below are
		// also saved to the account.
		if (mTutorialStepBattle == now)
		{
			mTutorialStepBattle = next;
			Debug.Log("setTutorialStep {0}", next);
			mTutorialStepTime = 0;
			if (next == Account.eTutorialStep.BATTLE_ACTIVESKILL)
			{	//攻撃ボタン押せるタイミングで進める仕様に変更
				Account.SetTutorialStep((int)next);
			}
			if (next == Account.eTutorialStep.BATTLE_ENEMYATTACK)
			{	//攻撃ボタン押せるタイミングで進める仕様に変更
				Account.SetTutorialStep((int)next);
			}
			if (next == Account.eTutorialStep.BATTLE_COMBO_00)
			{	//攻撃ボタン押せるタイミングで進める仕様に変更
				Account.SetTutorialStep((int)next);
			}
			if (next == Account.eTutorialStep.BATTLE_FEVERTIME)
			{
				Account.SetTutorialStep((int)next);
			}
			if (next == Account.eTutorialStep.BATTLE_ENDING_01)
			{
				Account.SetTutorialStep((int)next);
			}
			if (next == Account.eTutorialStep.BATTLE_END)
			{
				Account.SetTutorialStep((int)next);
			}
		}
	}

}
