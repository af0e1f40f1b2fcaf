/*
 * Runs the get-wait phase of a battle and supplies the helpers BattleSystem uses around it. The
 * get-wait steps go REVIVE, ROCKET, FALL_UI, END. Each step method moves OrderGetWaitStep forward
 * only when its condition holds: players back in idle or win animations, no enemy object active,
 * then pending treasure counts folded into the totals once their animations end. InitGetWaitStep
 * then sends the block on to the tutorial sequence, the result screen, exit or a fade-out. The
 * other methods act on the shared lists mPlList1 and mEmList to set up skills, the boss, gauges
 * and effects, predict attack order, score the quest and finish an attack triangle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleSystem : SystemBase<BattleSystem>
{
	private void InitGetWaitStep()
	{
		switch (mGetWaitStep)
		{
		// All four get-wait steps share one body, so entering any of them makes the same
		// end-of-block decision.
		case eGWSTEP.REVIVE:
		case eGWSTEP.ROCKET:
		case eGWSTEP.FALL_UI:
		case eGWSTEP.END:
			Debug.Log("GetWait step: 終了(次のステップへ) 開始");
			// When ClearFTst(1u) is false the quest is not finished, so the else branch only fades
			// out to the next block.
			if (ClearFTst(1u))
			{
				// The first tutorial stage skips the result screen. It stops all audio, advances
				// the tutorial only from step 1 so a repeat does not skip a step, and queues a
				// sequence state whose completion callback is empty, followed by a login check.
				if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
				{
					SystemBase<AudioManager2>.Instance.StopAll();
					if (Account.getTutorial.Step == 1)
					{
						Account.AddTutorialStep();
					}
					LocationEntityBase<TutorialBattleUI>.ClearLocation();
					Action call = delegate
					{
					};
					BackGroundFrame.next_state = new LLState_VSequence("0100101", call, new LLState_LoginCheck());
				}
				else if (!LoaderSetting_Method.IS_GAMEMODE_NEWVSPREV)
				{
					// Outside that game mode the result screen is added on top of the current
					// state rather than replacing it, and the game step moves to RESULT.
					BackGroundFrame.additive_state = new LLState_QuestResult();
					OrderGameStep = eGSTEP.RESULT;
				}
				else
				{
					OrderGameStep = eGSTEP.EXIT;
				}
			}
			else
			{
				OrderNextBlockStep = eNBSTEP.FADEOUT;
			}
			break;
		}
	}

	/// <summary>
	/// Moves to ROCKET only when every non-null player shows animation 0, WIN01 or WIN02. One
	/// player in any other animation stops the scan and leaves the step unchanged.
	/// </summary>
	private void GWstepRevive()
	{
		bool flag = true;
		for (int i = 0; i < mPlList1.Count; i++)
		{
			AppCharacter appCharacter = mPlList1[i];
			if (!(appCharacter == null) && appCharacter.CurrentAnim.getAnimNo() != 0 && appCharacter.CurrentAnim.getAnimNo() != AnimBase.eANIMNO.WIN01 && appCharacter.CurrentAnim.getAnimNo() != AnimBase.eANIMNO.WIN02)
			{
				flag = false;
				break;
			}
		}
		if (flag)
		{
			OrderGetWaitStep = eGWSTEP.ROCKET;
		}
	}

	/// <summary>
	/// Moves to FALL_UI once no non-null enemy GameObject is active, so enemies must be deactivated
	/// before this step can finish.
	/// </summary>
	private void GWstepRocket()
	{
		bool flag = true;
		for (int i = 0; i < mEmList.Count; i++)
		{
			AppCharacter appCharacter = mEmList[i];
			if (!(appCharacter == null) && appCharacter.gameObject.activeSelf)
			{
				flag = false;
				break;
			}
		}
		if (flag)
		{
			OrderGetWaitStep = eGWSTEP.FALL_UI;
		}
	}

	/// <summary>
	/// Each pending treasure count joins its total only after the matching animation has ended:
	/// gold with SUPER_RARE, silver with RARE, bronze with NORMAL. For example, pending gold 2 and
	/// total 5 become total 7 and pending 0. END is ordered only when all three pending counts are
	/// zero.
	/// </summary>
	private void GWstepFallUI()
	{
		if (mAddGetTreasureGold > 0 && ScoreControl.getInstance().IsTreasureAnimEnd(ChrDefine.eTreasure.SUPER_RARE))
		{
			mGetTreasureGold += mAddGetTreasureGold;
			mAddGetTreasureGold = 0;
		}
		if (mAddGetTreasureSilver > 0 && ScoreControl.getInstance().IsTreasureAnimEnd(ChrDefine.eTreasure.RARE))
		{
			mGetTreasureSilver += mAddGetTreasureSilver;
			mAddGetTreasureSilver = 0;
		}
		if (mAddGetTreasureBronze > 0 && ScoreControl.getInstance().IsTreasureAnimEnd(ChrDefine.eTreasure.NORMAL))
		{
			mGetTreasureBronze += mAddGetTreasureBronze;
			mAddGetTreasureBronze = 0;
		}
		if (mAddGetTreasureGold == 0 && mAddGetTreasureSilver == 0 && mAddGetTreasureBronze == 0)
		{
			OrderGetWaitStep = eGWSTEP.END;
		}
	}

	private void GWstepEnd()
	{
	}

	/// <summary>
	/// Records a killed enemy from its own fields and stamps it with the current wave from the step
	/// loader, so call it before the wave advances.
	/// </summary>
	public void AddKillEmData(AppCharacter chr)
	{
		KillEnemyData killEnemyData = new KillEnemyData();
		killEnemyData.Name = chr.name;
		killEnemyData.Money = chr.mTreasureMoney;
		killEnemyData.TreasureKind = chr.mTreasureKind;
		killEnemyData.DeadWave = StepLoaderController.instance.dataclass.current;
		mKillEmDataList.Add(killEnemyData);
	}

	/// <summary>
	/// Same record built from raw values, with the int cast straight to eTreasure and the wave
	/// given by the caller.
	/// </summary>
	private void AddKillEmData(string name, int money, int treasureKind, int deadWave)
	{
		KillEnemyData killEnemyData = new KillEnemyData();
		killEnemyData.Name = name;
		killEnemyData.Money = money;
		killEnemyData.TreasureKind = (ChrDefine.eTreasure)treasureKind;
		killEnemyData.DeadWave = deadWave;
		mKillEmDataList.Add(killEnemyData);
	}

	public void AddFriendlyCombo()
	{
		mFriendlyCombo++;
	}

	public void ClearFriendlyCombo()
	{
		mFriendlyCombo = 0;
	}

	/// <summary>
	/// Retags only characters that report IsTreasure, in both the player and enemy lists, and
	/// leaves every other tag alone.
	/// </summary>
	private void ChangeTreasureTag(string tag)
	{
		for (int i = 0; i < mPlList1.Count; i++)
		{
			AppCharacter appCharacter = mPlList1[i];
			if (!(appCharacter == null) && appCharacter.IsTreasure())
			{
				appCharacter.tag = tag;
			}
		}
		for (int j = 0; j < mEmList.Count; j++)
		{
			AppCharacter appCharacter2 = mEmList[j];
			if (!(appCharacter2 == null) && appCharacter2.IsTreasure())
			{
				appCharacter2.tag = tag;
			}
		}
	}

	public void ClearSelectNavi()
	{
		for (int i = 0; i < mPlList1.Count; i++)
		{
			AppCharacter appCharacter = mPlList1[i];
			if (!(appCharacter == null))
			{
				appCharacter.IsSelectNavi = false;
			}
		}
		for (int j = 0; j < mEmList.Count; j++)
		{
			AppCharacter appCharacter2 = mEmList[j];
			if (!(appCharacter2 == null))
			{
				appCharacter2.IsSelectNavi = false;
			}
		}
	}

	/// <summary>
	/// Counts enemies that are non-null, not dead and without the 524288u flag in mChrF, so flagged
	/// enemies do not count as alive even while they live.
	/// </summary>
	public int GetAliveEnemyNum()
	{
		int num = 0;
		for (int i = 0; i < mEmList.Count; i++)
		{
			AppCharacter appCharacter = mEmList[i];
			if (!(appCharacter == null) && !appCharacter.isDead() && !Utility.tstFLAG(appCharacter.mChrF, 524288u))
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Looks up the Stage child under the fixed Bgbox path and returns quietly if either object is
	/// missing.
	/// </summary>
	public void SetStageActive(bool isActive)
	{
		GameObject gameObject = GameObject.Find("Quest/Fieldbox/Bgbox");
		if (gameObject == null)
		{
			return;
		}
		Transform transform = gameObject.transform.Find("Stage");
		if ((bool)transform && (bool)transform.gameObject)
		{
			transform.gameObject.SetActive(isActive);
		}
	}

	/// <summary>
	/// Slot 0 sets the leader skill fields and mLeaderChr, slot 1 sets mSubLeaderChr and slot 10
	/// sets mFriendChr. mFriendChr is assigned only when the list has at least eleven entries.
	/// </summary>
	public void SetUpPassiveSkill()
	{
		for (int i = 0; i < mPlList1.Count; i++)
		{
			AppCharacter appCharacter = mPlList1[i];
			if (appCharacter == null)
			{
				continue;
			}
			if (i == 0)
			{
				mLeaderChrType = appCharacter.ChrType;
				mLeaderSkill = appCharacter.mPassiveSkill;
				mLeaderSkillValue01 = appCharacter.mPassiveSkillValue01;
				mLeaderSkillValue02 = appCharacter.mPassiveSkillValue02;
				Debug.Log("<color=#00FF00>Leader Skill Setting Complete...</color>");
			}
			else if (appCharacter.name == PlayersettingGetter.friendName)
			{
				if (LocationEntityBase<Quest>.getInstance().questtelegram.friend == null)
				{
					mFriendSkill = appCharacter.mPassiveSkill;
					mFriendSkillValue01 = appCharacter.mPassiveSkillValue01;
					mFriendSkillValue02 = appCharacter.mPassiveSkillValue02;
					Debug.Log("friend skill 1");
				}
				else if (LocationEntityBase<Quest>.getInstance().questtelegram.friend.type == 2)
				{
					mFriendSkill = appCharacter.mPassiveSkill;
					mFriendSkillValue01 = appCharacter.mPassiveSkillValue01;
					mFriendSkillValue02 = appCharacter.mPassiveSkillValue02;
					Debug.Log("friend skill 2");
				}
			}
			switch (i)
			{
			case 0:
				mLeaderChr = appCharacter;
				break;
			case 1:
				mSubLeaderChr = appCharacter;
				break;
			case 10:
				mFriendChr = appCharacter;
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Each non-null player applies its own passive skill, so SetUpPassiveSkill has to fill the
	/// leader and friend values first.
	/// </summary>
	public void ReflectionPassiveSkill()
	{
		for (int i = 0; i < mPlList1.Count; i++)
		{
			AppCharacter appCharacter = mPlList1[i];
			if (appCharacter == null)
			{
				continue;
			}
			appCharacter.ReflectionPassiveSkill();
		}
	}

	/// <summary>
	/// Takes the first BOSS in mEmList and stops there, so a second boss is ignored.
	/// </summary>
	private void SetUpBossChr()
	{
		for (int i = 0; i < mEmList.Count; i++)
		{
			AppCharacter appCharacter = mEmList[i];
			if (appCharacter == null)
			{
				continue;
			}
			if (appCharacter.mEnemyType == ChrDefine.eEnemyType.BOSS)
			{
				mBossChr = appCharacter;
				Transform transform = mBossChr.transform.FindChild("resultboss");
				if ((bool)transform)
				{
					// GetComponentsInChildren includes the resultboss transform itself at index 0,
					// so index 1 is its first descendant. With no descendant the index throws, and
					// the catch uses the default atlas name.
					Transform[] componentsInChildren = transform.GetComponentsInChildren<Transform>(true);
					if (componentsInChildren.Length >= 0)
					{
						Debug.Log("find");
						try
						{
							mBossAtlasName = componentsInChildren[1].name;
						}
						catch
						{
							mBossAtlasName = "resultboss_0000";
						}
					}
				}
				else
				{
					mBossAtlasName = "resultboss_0000";
				}
				break;
			}
		}
	}

	/// <summary>
	/// The target list follows the skill's scope. SELF gives the user alone, and the ALL scopes
	/// give every non-treasure character on that side. Any other scope returns an empty list.
	/// </summary>
	public List<AppCharacter> CheckSPSkillEffectiveChr(AppCharacter UseChr)
	{
		List<AppCharacter> list = new List<AppCharacter>();
		switch (ChrDefine.GetSPSkillScope(UseChr.mSPSkill))
		{
		case ChrDefine.eSkillScope.SELF:
			list.Add(UseChr);
			break;
		case ChrDefine.eSkillScope.ALL_ATTACKER:
			foreach (AppCharacter mPl in mPlList1)
			{
				if (!mPl.IsTreasure())
				{
					list.Add(mPl);
				}
			}
			break;
		case ChrDefine.eSkillScope.ALL_ENEMY:
			foreach (AppCharacter mEm in mEmList)
			{
				if (!mEm.IsTreasure())
				{
					list.Add(mEm);
				}
			}
			break;
		}
		return list;
	}

	/// <summary>
	/// Builds snapshots of living players and enemies, then starts the order at the controlled
	/// character's place among the living players. If that character is not found the order starts
	/// at 0.
	/// </summary>
	public void UpdateAttackOrderList()
	{
		List<ALIVE_PL_LIST> list = new List<ALIVE_PL_LIST>();
		foreach (AppCharacter mPl in mPlList1)
		{
			if (!mPl.isDead())
			{
				ALIVE_PL_LIST item = new ALIVE_PL_LIST();
				item.Chr = mPl;
				item.AtkIndex = 0;
				list.Add(item);
			}
		}
		List<ALIVE_EM_LIST> list2 = new List<ALIVE_EM_LIST>();
		foreach (AppCharacter mEm in mEmList)
		{
			if (!mEm.isDead())
			{
				ALIVE_EM_LIST item2 = new ALIVE_EM_LIST();
				item2.Chr = mEm;
				// The attack countdowns are copied into the snapshot, so the simulation below
				// decrements the copies and leaves the enemies' Status untouched.
				item2.AtkCount = mEm.Status.AtkCount;
				item2.AtkCountMax = mEm.Status.AtkCountMax;
				list2.Add(item2);
			}
		}
		int currentIndex = 0;
		for (int i = 0; i < list.Count; i++)
		{
			ALIVE_PL_LIST alivePl = list[i];
			if (!(alivePl.Chr == null) && mPlChr1_Ctrl == alivePl.Chr)
			{
				currentIndex = i;
				break;
			}
		}
		CreateAttackOrderList(list, list2, currentIndex);
	}

	/// <summary>
	/// Each round adds the next player, wrapping modulo the living count, and then ticks every
	/// enemy countdown. An enemy whose count reaches 0 is added and reset to its max. Example:
	/// three players, CurrentIndex 1, one enemy at count 2 and max 2. Order is player 1, player 2,
	/// enemy, player 0, player 1, enemy.
	/// </summary>
	private void CreateAttackOrderList(List<ALIVE_PL_LIST> PlList, List<ALIVE_EM_LIST> EmList, int CurrentIndex)
	{
		mAttackOrderList.Clear();
		int num = 0;
		while (num < 6)
		{
			int index = (CurrentIndex + num) % PlList.Count;
			mAttackOrderList.Add(PlList[index].Chr);
			// The list stops growing once a player entry brings it to six, before the enemy
			// countdowns tick in that round.
			if (mAttackOrderList.Count >= 6)
			{
				break;
			}
			for (int i = 0; i < EmList.Count; i++)
			{
				EmList[i].AtkCount--;
				if (EmList[i].AtkCount == 0)
				{
					mAttackOrderList.Add(EmList[i].Chr);
					EmList[i].AtkCount = EmList[i].AtkCountMax;
					if (mAttackOrderList.Count >= 6)
					{
						break;
					}
				}
			}
			num++;
		}
	}

	/// <summary>
	/// The off request is applied before the on request, so if both are set in one call the game
	/// ends up paused. Pausing works by setting Time.timeScale to 0, which halts scaled time
	/// everywhere.
	/// </summary>
	private void UpdatePause()
	{
		if (ReqPauseOff)
		{
			mPause = false;
			ReqPauseOff = false;
		}
		if (ReqPauseOn)
		{
			mPause = true;
			ReqPauseOn = false;
		}
		if (mPause)
		{
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = 1f;
		}
	}

	public void AllCharMiniStatusArrowOff()
	{
		for (int i = 0; i < mPlList1.Count; i++)
		{
			AppCharacter appCharacter = mPlList1[i];
			if (!(appCharacter == null))
			{
				appCharacter.SetMiniStatusArrowActive(false);
			}
		}
		for (int j = 0; j < mEmList.Count; j++)
		{
			AppCharacter appCharacter2 = mEmList[j];
			if (!(appCharacter2 == null))
			{
				appCharacter2.SetMiniStatusArrowActive(false);
			}
		}
	}

	/// <summary>
	/// Strips the nine finish effects from every character whose GameObject name is not in objList.
	/// Names are compared rather than references, and time is passed on as the removal delay.
	/// </summary>
	public void RemoveFinishEffect(GameObject[] objList, float time = 0f)
	{
		string[] array = new string[9] { "eff_cm_0300_00", "eff_cm_0301_00", "eff_cm_0302_00", "eff_cm_0303_00", "eff_cm_0304_00", "eff_cm_0305_00", "eff_cm_0306_00", "eff_cm_0307_00", "eff_cm_0308_00" };
		foreach (AppCharacter mPl in mPlList1)
		{
			bool flag = false;
			GameObject[] array2 = objList;
			foreach (GameObject gameObject in array2)
			{
				if (mPl.gameObject.name == gameObject.name)
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				continue;
			}
			string[] array3 = array;
			foreach (string name in array3)
			{
				SystemBase<EffectControlSystem>.Instance.RemoveEft(mPl.gameObject, name, time);
			}
		}
		foreach (AppCharacter mEm in mEmList)
		{
			bool flag2 = false;
			GameObject[] array2 = objList;
			foreach (GameObject gameObject2 in array2)
			{
				if (mEm.gameObject.name == gameObject2.name)
				{
					flag2 = true;
					break;
				}
			}
			if (flag2)
			{
				continue;
			}
			string[] array3 = array;
			foreach (string name2 in array3)
			{
				SystemBase<EffectControlSystem>.Instance.RemoveEft(mEm.gameObject, name2, time);
			}
		}
	}

	/// <summary>
	/// Asks the StageController at StageObjPath to change state. A missing stage is only logged, so
	/// the request is dropped.
	/// </summary>
	public void ChangeStageNormal()
	{
		GameObject gameObject = GameObject.Find(StageObjPath);
		if (gameObject == null)
		{
			Debug.LogError("ChangeStageNormal: stage is null");
		}
		else
		{
			gameObject.GetComponent<StageController>().ReqChange(StageController.eState.NORMAL);
		}
	}

	public void ChangeStageDark()
	{
		GameObject gameObject = GameObject.Find(StageObjPath);
		if (gameObject == null)
		{
			Debug.LogError("ChangeStageDark: stage is null");
		}
		else
		{
			gameObject.GetComponent<StageController>().ReqChange(StageController.eState.DARK);
		}
	}

	/// <summary>
	/// Attaches the wall effect to the same Stage object that ClearStageWallEft removes it from
	/// with zero delay, so the two must use the same effect name.
	/// </summary>
	public void CreateStageWallEft()
	{
		GameObject gameObject = GameObject.Find("Quest/Fieldbox/Bgbox");
		if (gameObject == null)
		{
			return;
		}
		Transform transform = gameObject.transform.Find("Stage");
		if (transform != null)
		{
			SystemBase<EffectControlSystem>.Instance.CreateEft(transform.gameObject, "eff_cm_4100_00", "Infinite");
		}
	}

	public void ClearStageWallEft()
	{
		GameObject gameObject = GameObject.Find("Quest/Fieldbox/Bgbox");
		if (gameObject == null)
		{
			return;
		}
		Transform transform = gameObject.transform.Find("Stage");
		if (transform != null)
		{
			SystemBase<EffectControlSystem>.Instance.RemoveEft(transform.gameObject, "eff_cm_4100_00", 0f);
		}
	}

	/// <summary>
	/// Score: mTurnResult is TURN_RESULT_BASE minus 3500 for each turn in (mPlTurnNum - waveMax +
	/// 1), clamped at 0. For example, 5 turns over 3 waves subtracts 3 x 3500 = 10500. Damage dealt
	/// adds to the total, damage taken subtracts from it, and the total is also clamped at 0.
	/// </summary>
	public void ExecEndQuest()
	{
		ClearFOr(1u);
		mTurnResult = TURN_RESULT_BASE - (mPlTurnNum - SystemBase<EnemyControlSystem>.Instance.getWaveMax() + 1) * 3500;
		if (mTurnResult <= 0)
		{
			mTurnResult = 0;
		}
		mAttackResult = (int)((float)mTotalGivenDmg * GIVENDMG_RATE);
		mDefenceResult = (int)((float)mTotalRecevDmg * RECEVDMG_RATE);
		mTotalResult = mTurnResult + mAttackResult - mDefenceResult;
		if (mTotalResult <= 0)
		{
			mTotalResult = 0;
		}
		// The queue key is built from this object's name and hash code. Any existing
		// LoadJsons_QuestEnd is destroyed and a new one added, and the queued callback sets CLEAR
		// once the quest-end JSON instance exists and reports loaded.
		string key = base.gameObject.ToString() + base.gameObject.GetHashCode();
		Func<bool> isFinished = () => ILoadJsonUserDefault<JsonData_QuestEndDummy>.GetInstance() != null && ILoadJsonUserDefault<JsonData_QuestEndDummy>.GetInstance().isLoaded();
		Action call = delegate
		{
			OrderGameStep = eGSTEP.CLEAR;
		};
		if ((bool)LocationEntityBase<Quest>.getInstance().gameObject.GetComponent<LoadJsons_QuestEnd>())
		{
			UnityEngine.Object.Destroy(LocationEntityBase<Quest>.getInstance().gameObject.GetComponent<LoadJsons_QuestEnd>());
		}
		LocationEntityBase<Quest>.getInstance().gameObject.AddComponent<LoadJsons_QuestEnd>();
		QueboxCollection.createQueboxAndAddQue(key, isFinished, call);
	}

	/// <summary>
	/// Players get HUD gauges under PlayerGaugeBox. Enemies get a copy of the template gauge in
	/// UIStatusArea and then their treasure, created from their own treasure kind.
	/// </summary>
	public void SetupGaugeSet()
	{
		GameObject parent_origin = GameObject.Find("UIStatusArea");
		foreach (AppCharacter mPl in mPlList1)
		{
			SetStatusPlayer(mPl);
		}
		foreach (AppCharacter mEm in mEmList)
		{
			SetStatus(parent_origin, mEm, "Panel/Gaugebox/HealthGaugeEnemy");
			mEm.CreateTreasure(mEm.mTreasureKind);
		}
	}

	/// <summary>
	/// Clones the template gauge next to the original and names it "mini_status@" plus the
	/// character name. The copy is placed on screen by ACIWorldToScreen, which receives the camera
	/// lookup as a function, so the current battle camera is fetched only when that function is
	/// invoked.
	/// </summary>
	private void SetStatus(GameObject parent_origin, AppCharacter chr, string gage_asset)
	{
		Transform transform = parent_origin.transform.Find(gage_asset);
		if (transform == null)
		{
			Debug.LogError("SetEnemyStatus: origin not found {0}", gage_asset);
		}
		Transform parent = transform.parent;
		GameObject gameObject = FactoryPrefab.Create(transform.gameObject, parent, string.Format("{0}@{1}", StatusController.GaugeType.mini_status, chr.gameObject.name), true);
		gameObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		chr.MiniStatusPrefab = gameObject;
		Func<Camera> getTargetCamera = () => SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
		gameObject.AddComponent<ACIWorldToScreen>().setTargetObject(chr.gameObject).setTargetCamera(getTargetCamera).setOffsetPosition(new Vector3(0f, 0f, 0f))
			.setCamOffset(new Vector3(0f, 0f, 0f))
			.toActionOfIn();
		chr.gameObject.GetComponent<StatusController>().AttachGauge(StatusController.GaugeType.mini_status, gameObject);
	}

	/// <summary>
	/// Besides the gauge, this stores the instance as mStatusBaseObj and its "power" child as
	/// mPowerLabel, so the prefab must contain a child named power.
	/// </summary>
	private void SetStatusPlayer(AppCharacter _chr)
	{
		GameObject gameObject = FactoryPrefab.Create(SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.ui_quest_asset, "UI_parts_HUD_gauge"), GameObject.Find("PlayerGaugeBox"));
		gameObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		_chr.MiniStatusPrefab = gameObject;
		_chr.mStatusBaseObj = gameObject;
		_chr.mPowerLabel = gameObject.transform.Find("power").gameObject;
		_chr.gameObject.GetComponent<StatusController>().AttachGauge(StatusController.GaugeType.mini_status, gameObject);
	}

	private void SetBattleIcon(AppCharacter chara)
	{
		GameObject gameObject = GameObject.Find("QuestMainMenu");
		if (gameObject == null)
		{
			Debug.LogError("SetBattleIcon : parent is null");
			return;
		}
		GameObject gameObject2 = gameObject.transform.Find("UILayer/Panel/BattleUI/footer/chara_offset").gameObject;
		if (gameObject2 == null)
		{
			Debug.LogError("SetBattleIcon : chara_offset is null");
			return;
		}
		for (int i = 0; i < SystemBase<BattleSystem>.Instance.PlList1.Count; i++)
		{
			AppCharacter appCharacter = SystemBase<BattleSystem>.Instance.PlList1[i];
			if (!(appCharacter == null))
			{
			}
		}
	}

	/// <summary>
	/// Copies the controlled character's position and rotation onto every other player, so the
	/// whole party shares one transform.
	/// </summary>
	private void SyncCurrentCharParam()
	{
		foreach (AppCharacter mPl in mPlList1)
		{
			if (!(mPl == mPlChr1_Ctrl))
			{
				mPl.transform.position = mPlChr1_Ctrl.transform.position;
				mPl.transform.rotation = mPlChr1_Ctrl.transform.rotation;
			}
		}
	}

	/// <summary>
	/// Each non-null player needs a child named ShadowSample; the lookup result is used without a
	/// check.
	/// </summary>
	public void SetPlayerShadowActive(bool isActive)
	{
		for (int i = 0; i < mPlList1.Count; i++)
		{
			AppCharacter appCharacter = mPlList1[i];
			if (!(appCharacter == null))
			{
				appCharacter.gameObject.transform.Find("ShadowSample").gameObject.SetActive(isActive);
			}
		}
	}

	public void AllCharClearTrailEft()
	{
		for (int i = 0; i < mPlList1.Count; i++)
		{
			AppCharacter appCharacter = mPlList1[i];
			if (!(appCharacter == null))
			{
				appCharacter.ClearTrailEft();
			}
		}
		for (int j = 0; j < mEmList.Count; j++)
		{
			AppCharacter appCharacter2 = mEmList[j];
			if (!(appCharacter2 == null))
			{
				appCharacter2.ClearTrailEft();
			}
		}
	}

	/// <summary>
	/// Buttons are accepted only during GAME_PLAY, with no touch in progress and the battle not
	/// paused.
	/// </summary>
	public bool IsPushButtonOK()
	{
		bool result = true;
		if (mMainStep != eMSTEP.GAME_PLAY)
		{
			result = false;
		}
		if (mIsTouchStart)
		{
			result = false;
		}
		if (SystemBase<BattleSystem>.Instance.IsPause)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Icon buttons are found by name from the player index, so index 0 looks for PlButton01 and
	/// index 9 for PlButton10. Buttons belonging to SkipChr are ignored, and the first pressed
	/// button found returns true.
	/// </summary>
	public bool IsPushChrIconButton(AppCharacter SkipChr = null)
	{
		GameObject gameObject = GameObject.Find("QuestMainMenu");
		if (gameObject == null)
		{
			Debug.LogError("IsPushChrIconButton : parent is null");
			return false;
		}
		Transform transform = gameObject.transform.Find("UILayer/Panel/BattleUI/footer/chara_offset");
		if (transform == null)
		{
			return false;
		}
		bool result = false;
		for (int i = 0; i < mPlList1.Count; i++)
		{
			string name = string.Format("PlButton{0:00}", i + 1);
			Transform transform2 = transform.Find(name);
			if (transform2 == null)
			{
				continue;
			}
			ChrIconControl chrIconControl = (ChrIconControl)transform2.gameObject.GetComponent("ChrIconControl");
			if (!(chrIconControl == null))
			{
				if (chrIconControl.Chr == SkipChr)
				{
					continue;
				}
				if (chrIconControl.IsPressed)
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The hit sound rises with mEnemyDamageCount: 0 gives se_Attack1, counts 1 to 9 give combo
	/// sound count+1 (3 gives se_Attack_combo_04), and any other value, negative ones included,
	/// gives se_Attack_combo_10.
	/// </summary>
	public void ChangeHitSE()
	{
		string key = "se_Attack1";
		switch (mEnemyDamageCount)
		{
		case 0:
			key = "se_Attack1";
			break;
		case 1:
			key = "se_Attack_combo_02";
			break;
		case 2:
			key = "se_Attack_combo_03";
			break;
		case 3:
			key = "se_Attack_combo_04";
			break;
		case 4:
			key = "se_Attack_combo_05";
			break;
		case 5:
			key = "se_Attack_combo_06";
			break;
		case 6:
			key = "se_Attack_combo_07";
			break;
		case 7:
			key = "se_Attack_combo_08";
			break;
		case 8:
			key = "se_Attack_combo_09";
			break;
		case 9:
			key = "se_Attack_combo_10";
			break;
		default:
			key = "se_Attack_combo_10";
			break;
		}
		SystemBase<AudioManager2>.Instance.ReqSE(key);
	}

	/// <summary>
	/// Uses the same count-to-sound mapping as ChangeHitSE, but takes the count from the caller
	/// instead of mEnemyDamageCount.
	/// </summary>
	public void ChangeTriangleSE(int count)
	{
		Debug.Log("ChangeTriangleSE {0}", count);
		string key = "se_Attack1";
		switch (count)
		{
		case 0:
			key = "se_Attack1";
			break;
		case 1:
			key = "se_Attack_combo_02";
			break;
		case 2:
			key = "se_Attack_combo_03";
			break;
		case 3:
			key = "se_Attack_combo_04";
			break;
		case 4:
			key = "se_Attack_combo_05";
			break;
		case 5:
			key = "se_Attack_combo_06";
			break;
		case 6:
			key = "se_Attack_combo_07";
			break;
		case 7:
			key = "se_Attack_combo_08";
			break;
		case 8:
			key = "se_Attack_combo_09";
			break;
		case 9:
			key = "se_Attack_combo_10";
			break;
		default:
			key = "se_Attack_combo_10";
			break;
		}
		SystemBase<AudioManager2>.Instance.ReqSE(key);
	}

	/// <summary>
	/// Finishes a triangle from the first three entries of mPlAttackList1, so at least three are
	/// needed. It registers the members, runs the team skill raffle, enemy nervous and item checks,
	/// then draws and hands off the line. Both lists are cleared at the end for the next triangle.
	/// </summary>
	private void addTriangleAttackTeamData()
	{
		int forceListKey = 0;
		RemoveTouchEftMember();
		AddplAttackTeamList(mPlAttackList1[0]);
		AddplAttackTeamList(mPlAttackList1[1]);
		AddplAttackTeamList(mPlAttackList1[2]);
		TeamSkillRaffle(mPlAttackList1[0], mPlAttackList1[1], mPlAttackList1[2]);
		ReqEnemyNervous(mPlAttackList1[0], mPlAttackList1[1], mPlAttackList1[2]);
		ChkTriItem(mPlAttackList1[0], mPlAttackList1[1], mPlAttackList1[2]);
		// Segments 0 to 2 join players 0-1, 1-2 and 2-0, and segment 3 is hidden. A smaller area
		// gives a thicker line: TOO_SMALL gives scale 1.2 and key 2, MAX or MAX_PLUS give 0.45 and
		// key 0, and any other rate gives 0.75 and key 1. Without a KeepOutLine the key stays 0.
		KeepOutLine component = mTriLine.GetComponent<KeepOutLine>();
		if (component != null)
		{
			component.setTriangleLineStartPos(mPlAttackList1[0].transform.position);
			component.setTriangleLineTargetPos(mPlAttackList1[1].transform.position);
			component.setTriangleLineStartPos(mPlAttackList1[1].transform.position, 1);
			component.setTriangleLineTargetPos(mPlAttackList1[2].transform.position, 1);
			component.setTriangleLineStartPos(mPlAttackList1[2].transform.position, 2);
			component.setTriangleLineTargetPos(mPlAttackList1[0].transform.position, 2);
			component.setTriangleLineActive(flag: true);
			component.setTriangleLineActive(flag: true, 1);
			component.setTriangleLineActive(flag: true, 2);
			component.setTriangleLineActive(flag: false, 3);
			eTryAreaRate triangleScaleRate = GetTriangleScaleRate(mPlAttackList1[0].transform.position, mPlAttackList1[1].transform.position, mPlAttackList1[2].transform.position);
			if (triangleScaleRate == eTryAreaRate.TOO_SMALL)
			{
				component.setTriangleLineScale(1.2f);
				forceListKey = 2;
			}
			else if (triangleScaleRate == eTryAreaRate.MAX || triangleScaleRate == eTryAreaRate.MAX_PLUS)
			{
				component.setTriangleLineScale(0.45f);
				forceListKey = 0;
			}
			else
			{
				component.setTriangleLineScale(0.75f);
				forceListKey = 1;
			}
		}
		AddTriLineTeamList(mTriLine);
		// mTriLine is handed to the team list and cleared, so the next triangle starts with a new
		// line.
		mTriLine = null;
		if (mAttackTriangle != null)
		{
			AttackTriangle component2 = mAttackTriangle.GetComponent<AttackTriangle>();
			if (component2 != null)
			{
				component2.setTriangleColor(col_red);
				// Only the first listed enemy that is alive, has the 536870912u flag and lies
				// inside the triangle starts the value effect. During fever the key is forced to
				// 2. The triangle joins mAttackTriangleList whether or not such an enemy exists.
				foreach (AppCharacter mEmEntry in mEmEntryList)
				{
					if (mEmEntry == null || !Utility.tstFLAG(mEmEntry.mChrF, 536870912u) || mEmEntry.isDead() || !ChkCharaInTriangle(mPlAttackList1[0], mPlAttackList1[1], mPlAttackList1[2], mEmEntry))
					{
						continue;
					}
					if (bFeverTime)
					{
						forceListKey = 2;
					}
					component2.startTriangleValue(forceListKey);
					break;
				}
			}
			mAttackTriangleList.Add(mAttackTriangle);
		}
		mPlAttackList1.Clear();
		mAttackTriangle = null;
	}
}
