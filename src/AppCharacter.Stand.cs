/*
 * Applies leader and friend passive skills to this character's attack and maximum HP, gathers the
 * enemies hit by gun and bomb skills, computes skill damage, and runs the stand portrait shown on
 * the UI layer. The portrait's life runs through shared flags: the appearance coroutines set
 * mFlgCreateStand, MoveStand and MoveStandFinish wait for it before moving, and mFlgFreezePosition
 * decides whether StandPositionUpdate pins the portrait over the character. Showing and hiding the
 * portrait also starts ShowBlankMedal2, which cross-fades the character's medal with the blank
 * one. The enemy trigger methods only log and reset their counters, and the file ends with small
 * nested enums, a buff record and delegate types.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AppCharacter : MonoBehaviour {

	//精神誓願****************************************************************************************************************
	public void ReflectionPassiveSkill()
	{
		//属性スキル下記共通処理
		System.Action<ChrDefine.eElement,float> ElementSkillEffective = (ElementKind,SkillValue01)=>{
			// Bonuses build up in mSkillRate and are added to mAttack only at the end, so leader
			// and friend percentages both use the base attack: with mAttack 100, a 20 leader and a
			// 10 friend give 30 and a final 130, not 132. The sum relies on mSkillRate and mHPRate
			// starting at zero, since this method only adds to them.
			if(mElement == ElementKind)
			{
				mSkillRate += mAttack * (SkillValue01 * 0.01f);	//貯めてから加算
			}
		};
		//攻撃タイプスキル下記共通
		System.Action<ChrDefine.eAttackType,float> AttackTypeSkillEffective = (AttackTypeKind,SkillValue01)=>{
			if(mAttackType == AttackTypeKind)
			{
				mSkillRate += mAttack * (SkillValue01 * 0.01f);	//貯めてから加算
			}
		};
		//性別スキル下記共通
		System.Action<ChrDefine.eSex,float> SexTypeSkillEffective = (SexTypeKind,SkillValue01)=>{
			if(mSex == SexTypeKind)
			{
				mSkillRate += mAttack * (SkillValue01 * 0.01f);	//貯めてから加算
			}
		};
		//属性スキル下記共通
		System.Action<ChrDefine.eElement,float> ElementMaxHPUpSkillEffective = (ElementKind,SkillValue01)=>{
			if(mElement == ElementKind)
			{
				// The HP bonus is a percentage of the current HitPointMax, kept as a float in
				// mHPRate and truncated when applied.
				mHPRate += mStatus.HitPointMax * SkillValue01 * 0.01f;
			}
		};
		//攻撃タイプスキル下記共通
		System.Action<ChrDefine.eAttackType,float> AttackTypeMaxHPUpSkillEffective = (AttackTypeKind,SkillValue01)=>{
			if(mAttackType == AttackTypeKind)
			{
				mHPRate += mStatus.HitPointMax * SkillValue01 * 0.01f;
			}
		};
		//性別スキル下記共通
		System.Action<ChrDefine.eSex,float> SexTypeMaxHPUpSkillEffective = (SexTypeKind,SkillValue01)=>{
			if(mSex == SexTypeKind)
			{
				mHPRate += mStatus.HitPointMax * SkillValue01 * 0.01f;
			}
		};
		//E組全員スキル下記共通
		System.Action<float> EClassStudentsSkillEffective = (SkillValue01)=>{
			// Only a Chrkind from 1 to 26 inclusive qualifies, and the one value raises both
			// attack and maximum HP by that percentage.
			if((Chrkind >= 1) && (Chrkind <= 26))
            {
				mSkillRate += mAttack * (SkillValue01 * 0.01f);
				mHPRate += mStatus.HitPointMax * SkillValue01 * 0.01f;
			}
		};

		//スキルの反映
		System.Action<ChrDefine.ePassiveSkill, float, float> AppCharacterSkillReflection = (Skill, SkillValue01, SkillValue02) =>
		{
			// SkillValue02 is passed in but read by none of these cases; a skill with no matching
			// case falls to default and changes nothing.
			switch (Skill)
			{
				case ChrDefine.ePassiveSkill.ANY_POWERUP:
					// Applies to every character, with no element, attack type or sex check.
					mSkillRate += mAttack*(SkillValue01 * 0.01f);
					break;

				case ChrDefine.ePassiveSkill.SPIRIT_POWERUP:
					ElementSkillEffective(ChrDefine.eElement.SPIRIT,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.SKILL_POWERUP:
					ElementSkillEffective(ChrDefine.eElement.SKILL,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.BODY_POWERUP:
					ElementSkillEffective(ChrDefine.eElement.BODY,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.KNIFETYPE_POWERUP:
					AttackTypeSkillEffective(ChrDefine.eAttackType.KNIFE,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.GUNTYPE_POWERUP:
					AttackTypeSkillEffective(ChrDefine.eAttackType.GUN,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.BOMBTYPE_POWERUP:
					AttackTypeSkillEffective(ChrDefine.eAttackType.BOMB,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.CHEMICALTYPE_POWERUP:
					AttackTypeSkillEffective(ChrDefine.eAttackType.CHEMICAL,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.TRAPTYPE_POWERUP:
					AttackTypeSkillEffective(ChrDefine.eAttackType.TRAP,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.HEALTYPE_POWERUP:
					AttackTypeSkillEffective(ChrDefine.eAttackType.HEAL,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.MAN_POWERUP:
					SexTypeSkillEffective(ChrDefine.eSex.MAN,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.WOMAN_POWERUP:
					SexTypeSkillEffective(ChrDefine.eSex.WOMAN,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.SPIRIT_HPUP:
					ElementMaxHPUpSkillEffective(ChrDefine.eElement.SPIRIT,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.SKILL_HPUP:
					ElementMaxHPUpSkillEffective(ChrDefine.eElement.SKILL,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.BODY_HPUP:
					ElementMaxHPUpSkillEffective(ChrDefine.eElement.BODY,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.KNIFETYPE_HPUP:
					AttackTypeMaxHPUpSkillEffective(ChrDefine.eAttackType.KNIFE,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.GUNTYPE_HPUP:
					AttackTypeMaxHPUpSkillEffective(ChrDefine.eAttackType.GUN,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.BOMBTYPE_HPUP:
					AttackTypeMaxHPUpSkillEffective(ChrDefine.eAttackType.BOMB,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.CHEMICALTYPE_HPUP:
					AttackTypeMaxHPUpSkillEffective(ChrDefine.eAttackType.CHEMICAL,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.TRAPTYPE_HPUP:
					AttackTypeMaxHPUpSkillEffective(ChrDefine.eAttackType.TRAP,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.HEALTYPE_HPUP:
					AttackTypeMaxHPUpSkillEffective(ChrDefine.eAttackType.HEAL,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.MAN_HPUP:
					SexTypeMaxHPUpSkillEffective(ChrDefine.eSex.MAN,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.WOMAN_HPUP:
					SexTypeMaxHPUpSkillEffective(ChrDefine.eSex.WOMAN,SkillValue01);
					break;

				case ChrDefine.ePassiveSkill.E_CLASS_STUDENT:
					EClassStudentsSkillEffective(SkillValue01);
					break;

				default:
					break;
			}
		};

		
		//リーダースキル
		AppCharacterSkillReflection(SystemBase<BattleSystem>.Instance.LeaderSkill,SystemBase<BattleSystem>.Instance.LeaderSkillValue01,SystemBase<BattleSystem>.Instance.LeaderSkillValue02);

		//フレンドスキル
		AppCharacterSkillReflection(SystemBase<BattleSystem>.Instance.FriendSkill,SystemBase<BattleSystem>.Instance.FriendSkillValue01,SystemBase<BattleSystem>.Instance.FriendSkillValue02);
		
		//加算する
		mAttack += mSkillRate;
		// The cast truncates: HitPointMax 1234 with a 5 percent bonus adds 61.7, so 61.
		mStatus.HitPointMax += (int)mHPRate;
		// Current HP is refilled to the raised maximum, and mAttackOrigin records the boosted
		// attack as the new base.
		mStatus.HitPoint = mStatus.HitPointMax;
		mAttackOrigin = mAttack;
	}
	//ドラマパンチ***********************************************************************************************************
	//横に銃弾を飛ばす
	void SkillProc_Gun_Horizon(List<AppCharacter> _list)
	{
		// Fires six pairs of shots along x, 2 units apart, one to the right and one to the left,
		// each nudged 2 units in z. The sign flips between the right and left shot of a pair, so
		// the pairs mirror each other: i=1 gives z+2 right and z-2 left, i=2 gives z-2 right and
		// z+2 left.
		Vector3 pos = transform.position;
		Vector3 dir = Vector3.right * 2.0f;
		int sign = 2;
		float delay = 0.0f;

		for(int i=1;i<7;i++)
		{
			//エフェクト発射
			Vector3 vec = pos + (dir * i);
			vec.z += sign;
			sign *= -1;
			// Hits are collected at once for all twelve points, even though later effects play
			// after their delay.
			CreateEffectOne(vec, ChrDefine.GetAttackStrongEftName(ChrDefine.eAttackType.GUN), delay, "null");
			//ヒット判定
			CheckHit(vec,_list);

			//エフェクト発射
			vec = pos + (-dir * i);
			vec.z += sign;
			CreateEffectOne(vec, ChrDefine.GetAttackStrongEftName(ChrDefine.eAttackType.GUN), delay, "null");
			//ヒット判定
			CheckHit(vec,_list);

			System.Action slash_se = () => { 
					//効果音
					SystemBase<AudioManager2>.Instance.ReqSE(ChrDefine.GetAttackSEName(ChrDefine.eAttackType.GUN), null);
			};
			// One sound per pair is queued with the same delay as that pair's effects, so sound
			// and shots line up.
			QueboxCollection.Que.Add(new QueEntity_Default(slash_se), delay, true);
			
			delay += DELAY_TIME_GUN_EFT;
		}
	}

	//縦に銃弾を飛ばす
	void SkillProc_Gun_Vertical(List<AppCharacter> _list)
	{
		// Same pattern as the horizontal version but along z, 2.5 units apart, with the zigzag in
		// x.
		Vector3 pos = transform.position;
		Vector3 dir = Vector3.forward * 2.5f;
		int sign = 2;
		float delay = 0.0f;

		for(int i=1;i<7;i++)
		{
			//エフェクト発射
			Vector3 vec = pos + (dir * i);
			vec.x += sign;
			sign *= -1;
			CreateEffectOne(vec, ChrDefine.GetAttackStrongEftName(ChrDefine.eAttackType.GUN), delay, "null");
			//ヒット判定
			CheckHit(vec,_list);

			//エフェクト発射
			vec = pos + (-dir * i);
			vec.x += sign;
			CreateEffectOne(vec, ChrDefine.GetAttackStrongEftName(ChrDefine.eAttackType.GUN), delay, "null");
			//ヒット判定
			CheckHit(vec,_list);

			System.Action slash_se = () => { 
					//効果音
					SystemBase<AudioManager2>.Instance.ReqSE(ChrDefine.GetAttackSEName(ChrDefine.eAttackType.GUN), null);
			};
			QueboxCollection.Que.Add(new QueEntity_Default(slash_se), delay, true);
			
			delay += DELAY_TIME_GUN_EFT;
		}
	}

	//爆弾投げる
	void SkillProc_Bomb_Circle(List<AppCharacter> _list)
	{
		// A single bomb effect on this character, then a circular hit check around its position.
		CreateEffect(this,ChrDefine.eAttackType.BOMB, 0, 999, true, null);
		CheckHitBomb(_list);
	}
	//************************************************************************************************************************

	//銃系当たり判定 線形
	void CheckHit(Vector3 _pos,List<AppCharacter> _list)
	{
		// Adds each entry in EmEntryList whose 3D distance from the point is strictly under
		// GUN_HIT_LENGTH; the Contains check keeps an enemy near several points in the list once.
		float range = GUN_HIT_LENGTH;
		foreach(AppCharacter enemy in SystemBase<BattleSystem>.Instance.EmEntryList)
		{
			if(Vector3.Distance(enemy.transform.position,_pos) < range)
			{
				if(!_list.Contains(enemy))
				{
					_list.Add(enemy);
				}
			}
		}
	}

	//爆発系当たり判定　円形
	void CheckHitBomb(List<AppCharacter> _list)
	{
		// Same as CheckHit, but measured from this character's own position with BOMB_HIT_LENGTH.
		float range = BOMB_HIT_LENGTH;
		foreach(AppCharacter enemy in SystemBase<BattleSystem>.Instance.EmEntryList)
		{
			if(Vector3.Distance(enemy.transform.position,transform.position) < range)
			{
				if(!_list.Contains(enemy))
				{
					_list.Add(enemy);
				}
			}
		}
	}

	/// <summary>
	/// Damage is mAttack raised by the given character's mSPSkillValue02 percent and truncated:
	/// mAttack 200 with a value of 25 adds 50, giving 250.
	/// </summary>
	int CalcSkillDmg(AppCharacter _chr)
	{
		int dmg = 0;
		float dmgsp = 0.0f;

		//精神攻撃力UP_抑制系_00リーダー用
        dmgsp = mAttack * _chr.mSPSkillValue02 * 0.01f;

		dmg = (int)(mAttack + dmgsp);

		return dmg;
	}

	//*****	来客対応 立ち絵移動 ********************************************************************************************

	//スキル立ち絵中かどうか
	public bool IsStandMove()
	{
		return mFlgMoveStand;
	}

	//攻撃スパートに入ったか
	public bool IsStandAttack()
	{
		return mFlgMoveAttack;
	}

	//位置座標固定スイッチ
	public bool FlgFreezePosition
	{
		set{ mFlgFreezePosition = value; }
		get{ return mFlgFreezePosition; }
	}

	//立ち絵表示 生成
	public void CreateStand()
	{
		// Only the "Players" tag shows a portrait; for "Enemys" nothing happens. mFlgCreateStand
		// is set later by PlayAnim_StandAppearance, not here.
		if(mFlgCreateStand)
		{
			return;
		}
		switch(tag)
		{
			case "Players":
				ReturnStandColor();
				mStandObj.SetActive(true);
				mFlgFreezePosition = true;
				StartCoroutine(PlayAnim_StandAppearance());
				break;
			case "Enemys":
				break;
		}
	}

	//立ち絵_再生終了したか
	public bool CheckStandAppearance()
	{
		if(!mStandObj)
		{
			Debug.Log("StandObj null...");
			return false;
		}

		Animator anim = mStandObj.GetComponent<Animator>();
		if(!anim)
		{
			Debug.Log("animator null...");
			return false;
		}

		// True only once PlayAnim_StandAppearance has switched the animator to the idling state.
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.chara_stand_idling"))
		{
			return true;
		}

		return false;
	}

	//立ち絵 画面外から移動
	public IEnumerator MoveStand(AppCharacter _target)
	{
		// Runs in three phases: a timed straight move toward the target, a decaying dash that
		// fades to 0.65 alpha, and a further drift that fades to 0.3. The portrait stays visible
		// and mFlgCreateStand stays set afterwards.
		if(!_target)
		{
			yield break;
		}
		//生成待ち
		while(!mFlgCreateStand)
		{
			// Waits frame by frame until an appearance coroutine has set mFlgCreateStand.
			yield return new WaitForEndOfFrame();
		}
		//アニメーター止める
		mStandObj.GetComponent<Animator>().enabled = false;
		//各パーツを表示しスケールを初期化
		foreach(Transform obj in mStandList)
		{
			obj.gameObject.SetActive(true);
			obj.localScale = Vector3.one;
		}
		//予め親を透過させて残像を作れるようにする
		UIWidget wg = mStandObj.transform.Find("All").GetComponent<UIWidget>();
		if(!wg)
		{
			wg = mStandObj.transform.Find("All").gameObject.AddComponent<UIWidget>();
		}
		else
		{
			wg.alpha = 1.0f;
		}
		//移動フラグスイッチ
		mFlgMoveStand = true;
		// mFlgMoveStand stays true for the whole move and mFlgMoveAttack turns true at the dash;
		// clearing mFlgFreezePosition stops StandPositionUpdate from pulling the portrait back.
		mFlgMoveAttack = false;
		//位置座標固定解除スイッチ
		mFlgFreezePosition = false;

		//相手のキャラクターのスクリーン座標
		Vector3 targetpos = SystemBase<BattleCameraSystem>.Instance.GetCamera(BattleCameraSystem.eBCamera.UP).WorldToViewportPoint(_target.transform.position);
		//スクリーン座標に
		targetpos = GameObject.Find("QuestMainMenu/UILayer/Camera").GetComponent<Camera>().ViewportToScreenPoint(targetpos);
		//補正
		targetpos.x = (targetpos.x - Screen.width * 0.5f) * (1280.0f / Screen.height);
		// World position goes to viewport through the battle camera, then to pixels through the UI
		// camera, then is centred and scaled so the screen height spans 1280 units: on a
		// 1080-pixel-high screen the top edge gives (1080 - 540) × 1280/1080 = 640.
		targetpos.y = (targetpos.y - Screen.height * 0.5f) * (1280.0f / Screen.height);

		//立ち絵のスクリーン座標
		Vector3 startpos = mStandObj.transform.localPosition;
		//方向
		Vector3 targetvec = targetpos - startpos;

		float time = 0.0f;
		//立ち絵移動
		while(time < MOVE_TARGET_TIME)
		{
			mOldStandPos = mStandObj.transform.localPosition;

			time += DeltaTime;
			Vector3 nowpos = startpos + targetvec * (time / MOVE_TARGET_TIME);
			mStandObj.transform.localPosition = nowpos;

			// The offset points back along the motion, so FollowStandUpdate makes the parts trail
			// behind.
			Vector3 standvec = mOldStandPos - nowpos;
			FollowStandUpdate(standvec);
			
			yield return new WaitForEndOfFrame();
		}
		//攻撃突撃 移動開始
		mFlgMoveAttack = true;
		// The dash moves by a fixed step per frame, with the direction scaled by mRate and shrunk
		// by MOVE_DEC after each frame.
		targetvec.Normalize();
		//移動速度の乗算
		targetvec *= mRate;

		time = 0.0f;
		//減衰付き突撃
		while(time < MOVE_AFTERGLOW_TIME)
		{
			mOldStandPos = mStandObj.transform.localPosition;

			time += DeltaTime;
			mStandObj.transform.localPosition += targetvec;
			targetvec *= MOVE_DEC;

			Vector3 standvec = mOldStandPos - mStandObj.transform.localPosition;
			FollowStandUpdate(standvec);

			// Alpha falls from 1 to 0.65 over the dash.
			wg.alpha = 1.0f - 0.35f * (time / MOVE_AFTERGLOW_TIME);

			yield return new WaitForEndOfFrame();
		}

		//残像終了
		wg.alpha = 0.65f;
		// The third phase keeps the decaying drift and fades from 0.65 down toward 0.3, which is
		// then set exactly.
		float nowalpha = wg.alpha;

		time = 0.0f;
		//フェードアウト
		while(time < MOVE_ALPHA_TIME)
		{
			mOldStandPos = mStandObj.transform.localPosition;

			time += DeltaTime;
			mStandObj.transform.localPosition += targetvec;
			targetvec *= MOVE_DEC;

			Vector3 standvec = mOldStandPos - mStandObj.transform.localPosition;
			FollowStandUpdate(standvec);

			wg.alpha = nowalpha - 0.35f * (time / MOVE_ALPHA_TIME);

			yield return new WaitForEndOfFrame();
		}
		//透過しきる
		wg.alpha = 0.3f;
		//立ち絵移動終了
		mFlgMoveStand = false;

		yield break;
	}

		//立ち絵 画面外から移動 フィニッシュ
	public IEnumerator MoveStandFinish(AppCharacter _target)
	{
		// Same approach as MoveStand, but after the dash it fades the part sprites to zero, waits
		// another MOVE_ALPHA_TIME2, then hides everything. It clears mFlgCreateStand so
		// CreateStand can build the portrait again, and swaps the medal back.
		if(!_target)
		{
			yield break;
		}
		//生成待ち
		while(!mFlgCreateStand)
		{
			yield return new WaitForEndOfFrame();
		}
		//アニメーター止める
		mStandObj.GetComponent<Animator>().enabled = false;
		//各パーツを表示しスケールを初期化
		foreach(Transform obj in mStandList)
		{
			obj.gameObject.SetActive(true);
			obj.localScale = Vector3.one;
		}
		//予め親を透過させて残像を作れるようにする
		UIWidget wg = mStandObj.transform.Find("All").GetComponent<UIWidget>();
		if(!wg)
		{
			mStandObj.transform.Find("All").gameObject.AddComponent<UIWidget>();
		}
		else
		{
			wg.alpha = 1.0f;
		}
		//移動フラグスイッチ
		mFlgMoveStand = true;
		mFlgMoveAttack = false;
		//位置座標固定解除スイッチ
		mFlgFreezePosition = false;

		//相手のキャラクターのスクリーン座標
		Vector3 targetpos = SystemBase<BattleCameraSystem>.Instance.GetCamera(BattleCameraSystem.eBCamera.UP).WorldToViewportPoint(_target.transform.position);
		//スクリーン座標に
		targetpos = GameObject.Find("QuestMainMenu/UILayer/Camera").GetComponent<Camera>().ViewportToScreenPoint(targetpos);
		//補正
		targetpos.x = (targetpos.x - Screen.width * 0.5f) * (1280.0f / Screen.height);
		targetpos.y = (targetpos.y - Screen.height * 0.5f) * (1280.0f / Screen.height);

		//立ち絵のスクリーン座標
		Vector3 startpos = mStandObj.transform.localPosition;
		//方向
		Vector3 targetvec = targetpos - startpos;

		float time = 0.0f;
		//立ち絵移動
		while(time < MOVE_TARGET_TIME)
		{
			mOldStandPos = mStandObj.transform.localPosition;

			time += DeltaTime;
			Vector3 nowpos = startpos + targetvec * (time / MOVE_TARGET_TIME);
			mStandObj.transform.localPosition = nowpos;

			Vector3 standvec = mOldStandPos - nowpos;
			FollowStandUpdate(standvec);
			
			yield return new WaitForEndOfFrame();
		}
		//攻撃突撃 移動開始
		mFlgMoveAttack = true;
		targetvec.Normalize();
		//移動速度の乗算
		targetvec *= mRate;

		time = 0.0f;
		//減衰付き突撃
		while(time < MOVE_AFTERGLOW_TIME2)
		{
			mOldStandPos = mStandObj.transform.localPosition;

			time += DeltaTime;
			mStandObj.transform.localPosition += targetvec;
			targetvec *= MOVE_DEC;

			Vector3 standvec = mOldStandPos - mStandObj.transform.localPosition;
			FollowStandUpdate(standvec);

			yield return new WaitForEndOfFrame();
		}

		//スプライト色上げる
		UISprite[] splist = new UISprite[5];
		// Assumes mStandList holds at least five parts; their colours are saved before the fade.
		Color[] colorlist = new Color[5];
		for(int i=0;i<5;i++)
		{
			splist[i] = mStandList[i].GetComponent<UISprite>();
			colorlist[i] = splist[i].color;
		}

		time = 0.0f;
		//フェードアウト
		while(time < MOVE_ALPHA_TIME2)
		{
			mOldStandPos = mStandObj.transform.localPosition;

			time += DeltaTime;
			mStandObj.transform.localPosition += targetvec;
			targetvec *= MOVE_DEC;

			for(int i=0;i<5;i++)
			{
				Color c = colorlist[i];
				// Only alpha changes, going from 1 to 0 over MOVE_ALPHA_TIME2 while the saved RGB
				// stays.
				c.a = 1.0f - (time / MOVE_ALPHA_TIME2);
				splist[i].color = c;
			}

			Vector3 standvec = mOldStandPos - mStandObj.transform.localPosition;
			FollowStandUpdate(standvec);

			yield return new WaitForEndOfFrame();
		}

		time = 0.0f;
		while(time < MOVE_ALPHA_TIME2)
		{
			time += DeltaTime;
			yield return new WaitForEndOfFrame();
		}

		for(int i=0;i<5;i++)
		{
			mStandList[i].gameObject.SetActive(false);
		}

		mStandObj.SetActive(false);
		// Colours are restored while the portrait is hidden, so the next appearance starts from
		// the element colours.
		ReturnStandColor();

		//立ち絵移動終了
		mFlgCreateStand = false;
		mFlgMoveStand = false;

		StartCoroutine(ShowBlankMedal2(false));

		yield break;
	}

	//スタンドのポジション更新 スタンドを見えなくする場合は止める事
	void StandPositionUpdate()
	{
		// Players are centred on half the screen height and enemies on 0.3 of it, so for the same
		// screen point an enemy portrait sits 0.2 × 1280 = 256 units higher.
		if(tag == "Players" && mFlgFreezePosition)
		{
			//キャラクター座標のスクリーン座標
			Vector3 targetpos = SystemBase<BattleCameraSystem>.Instance.GetCamera(BattleCameraSystem.eBCamera.UP).WorldToViewportPoint(transform.position);
			//スクリーン座標に
			targetpos = GameObject.Find("QuestMainMenu/UILayer/Camera").GetComponent<Camera>().ViewportToScreenPoint(targetpos);
			//補正
			targetpos.x = (targetpos.x - Screen.width * 0.5f) * (1280.0f / Screen.height);
			targetpos.y = (targetpos.y - Screen.height * 0.5f) * (1280.0f / Screen.height);
            //スタンド座標補正
			mStandObj.transform.localPosition = targetpos;
		}

		if(tag == "Enemys" && mFlgFreezePosition)
		{
			Vector3 targetpos = SystemBase<BattleCameraSystem>.Instance.GetCamera(BattleCameraSystem.eBCamera.UP).WorldToViewportPoint(transform.position);
			//スクリーン座標に
			targetpos = GameObject.Find("QuestMainMenu/UILayer/Camera").GetComponent<Camera>().ViewportToScreenPoint(targetpos);
			//補正
			targetpos.x = (targetpos.x - Screen.width * 0.5f) * (1280.0f / Screen.height);
			targetpos.y = (targetpos.y - Screen.height * 0.3f) * (1280.0f / Screen.height);
			//スタンド座標補正
			mStandObj.transform.localPosition = targetpos;
		}
	}

	//立ち絵オブジェクトの色を元に戻す
	public void ReturnStandColor()
	{
		// Part 0 is set to white and parts 1 to 4 to the element's colour; an element outside
		// these three cases leaves those parts as they were.
		for(int i=0;i<5;i++)
		{
			UISprite sprite = mStandList[i].GetComponent<UISprite>();
			if(i == 0)
			{
				sprite.color = Vector4.one;
			}
			else
			{
				switch(mElement)
				{
					//色を群青色に
					case ChrDefine.eElement.SPIRIT:
						sprite.color = STAND_COLOR_SPIRIT;
						break;
					//色を撫子色に
					case ChrDefine.eElement.SKILL:
						sprite.color = STAND_COLOR_SKILL;
						break;
					//色を緑色に
					case ChrDefine.eElement.BODY:
						sprite.color = STAND_COLOR_BODY;
						break;
				}
				
			}
		}
	}

	//立ち絵 出現アニメーション スキル発動ではないのでチームスキルに誤って判定されない
	public IEnumerator PlayAnim_StandAppearance()
	{
		// The medal swap runs in parallel. After 0.2 seconds of DeltaTime the animator moves to
		// idling and mFlgCreateStand is set, which MoveStand and CheckStandAppearance wait on.
		StartCoroutine(ShowBlankMedal2(true));
		Animator anim = mStandObj.GetComponent<Animator>();
		if(!anim)
		{
			Debug.Log("animator null");
			yield break;
		}
		anim.enabled = true;
		anim.Play("Base Layer.chara_stand_appearance");

		float time = 0.0f;
		while(time < 0.2f)
		{
			time += DeltaTime;
			yield return new WaitForEndOfFrame();
		}

		anim.Play("Base Layer.chara_stand_idling");

		mFlgCreateStand = true;

		yield break;
	}

	//立ち絵固有スキル用、本来なら出現アニメーションなのだが、攻撃スパートアニメに焼き付けテスト中の為フリーズさせている
	public IEnumerator PlayAnim_SkillStandAppearance()
	{
		StartCoroutine(ShowBlankMedal2(true));
		mFlgFreezePosition = true;
		mStandObj.SetActive(true);
		Animator anim = mStandObj.GetComponent<Animator>();
		if(!anim)
		{
			Debug.Log("animator null");
			yield break;
		}

		anim.enabled = true;
		anim.Play("Base Layer.chara_stand_appearance");

		// Waits until the appearance state has played through once (normalizedTime above 1) before
		// idling and setting mFlgCreateStand.
		while(anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f)
		{
			yield return new WaitForEndOfFrame();
		}
		
		anim.Play("Base Layer.chara_stand_idling");

		mFlgCreateStand = true;

		yield break;
	}

	//立ち絵 画面から消えるアニメーション
	public IEnumerator PlayAnim_StandDisAppearance()
	{
		// Does nothing unless a portrait has been created; after 0.5 seconds it stops the
		// animator, restores colours, swaps the medal back and clears mFlgCreateStand.
		if(!mFlgCreateStand)
		{
			yield break;
		}
		Animator anim = mStandObj.GetComponent<Animator>();
		if(!anim)
		{
			Debug.Log("animator null");
			yield break;
		}
		
		anim.Play("Base Layer.chara_stand_disappearance");

		float time = 0.0f;
		while(time < 0.5f)
		{
			time += DeltaTime;
			yield return new WaitForEndOfFrame();
		}

		anim.enabled = false;
		//表示を戻す
		ReturnStandColor();
		StartCoroutine(ShowBlankMedal2(false));
		mFlgCreateStand = false;
		yield break;
	}

	//攻撃スパートアニメ時にチームスキルに連動して出現
	public void TeamSkillStandAppearance()
	{
		// StopCoroutine with a string only stops a coroutine that was started by name.
		StartCoroutine(ShowBlankMedal2(true));

		//フェードアウトアニメーション中止
		StopCoroutine("PlayAnim_StandDisAppearance");

		//アニメーター取得
		Animator anim = mStandObj.GetComponent<Animator>();
		if(!anim)
		{
			Debug.Log("animator null");
			return;
		}

		//既に再生されてる場合は無視 ピッタリ重なってもう一秒のスキル発射になったバグ対策
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.chara_stand_appearance"))
		{
			return;
		}

		//立ち絵の色を初期化
		ReturnStandColor();
		//立ち絵の表示
		mStandObj.SetActive(true);
		//座標固定
		mFlgFreezePosition = true;
		//立ち絵が生成 & アニメ_待機時間が終了したかどうか
		mFlgCreateStand = true;
		
		anim.enabled = true;
		anim.Play("Base Layer.chara_stand_appearance");
		//0.2秒停止後に spark再生
		StartCoroutine(PlayAnim_StandSkill(0.2f));
	}

	//立ち絵 sparkアニメーション
	public IEnumerator PlayAnim_StandSkill(float _delay=0.0f)
	{
		Animator anim = mStandObj.GetComponent<Animator>();
		if(!anim)
		{
			Debug.Log("animator null");
			yield break;
		}
		float time = 0.0f;
		//攻撃モーション中に立ち絵の座標がカメラ外に出る為止める
		while(time <= _delay)
		{
			time += DeltaTime;

			yield return new WaitForEndOfFrame();
		}

		anim.Play("Base Layer.chara_stand_skill");

		yield break;
	}

	//スタンドのパーツを動かせるようにした 立ち絵
	void FollowStandUpdate(Vector3 _vec)
	{
		// Dividing by 5 and then multiplying leaves net factors of 1, 1.8 and 2.2 for parts 2, 3
		// and 4; parts 0 and 1 don't move. An offset of (10,0,0) puts them at 10, 18 and 22.
		_vec /= 5.0f;
		mStandList[2].localPosition = _vec * 5.0f;
		mStandList[3].localPosition = _vec * 9.0f;
		mStandList[4].localPosition = _vec * 11.0f;
	}

	//白黒メダル裏表表示
	public IEnumerator ShowBlankMedal2(bool _flg)
	{
		// Both medals are activated for the cross-fade. With _flg true the main medal fades out
		// and the blank one fades in; with false it is the reverse.
		NGUITools.SetActive(mBlankMedal, true);
		NGUITools.SetActive(transform.FindChild("medal_00").gameObject, true);
		SpriteRenderer mainmedal = transform.FindChild("medal_00").GetComponent<SpriteRenderer>();
		SpriteRenderer blankmedal = mBlankMedal.transform.FindChild("medal_00").GetComponent<SpriteRenderer>();
		Color c_main = mainmedal.color;
		Color c_blank = blankmedal.color;
		float time = 0.0f;
		// The loop runs for MOVE_ALPHA_TIME2 while alpha steps by time over MOVE_ALPHA_TIME; the
		// values set after the loop snap both medals to exactly 0 and 1.
		while(time < MOVE_ALPHA_TIME2)
		{
			if(_flg)
			{
				c_main.a = 1.0f - (time / MOVE_ALPHA_TIME);
				c_blank.a = 0.0f + (time / MOVE_ALPHA_TIME);
			}
			else
			{
				c_blank.a = 1.0f - (time / MOVE_ALPHA_TIME);
				c_main.a = 0.0f + (time / MOVE_ALPHA_TIME);
			}
			mainmedal.color = c_main;
			blankmedal.color = c_blank;
			time += DeltaTime;
			yield return new WaitForEndOfFrame();
		}
		if(_flg)
		{
			c_main.a = 0.0f;
			c_blank.a = 1.0f;
		}
		else
		{
			c_blank.a = 0.0f;
			c_main.a = 1.0f;
		}
		mainmedal.color = c_main;
		blankmedal.color = c_blank;

		// Only the medal faded in stays active.
		NGUITools.SetActive(mBlankMedal, _flg);
		NGUITools.SetActive(transform.FindChild("medal_00").gameObject, !_flg);

		yield break;
	}

	void Trigger_None()
	{

	}

	void Trigger_Timer()
	{
        // 時間経過
        timer += 1.0f * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed();
		if(timer >= mEnemyTimer)	//時間経過したら移動
		{
			//攻撃フラグオン
			Debug.Log("attack flg true!!");
			timer =0;
			return;
		}
	}

	void Trigger_Range()
	{
		// Height is dropped, so only the ground distance to mEnemyTarget is checked against 2
		// units.
		Vector3 dir = mEnemyTarget.transform.position - transform.position;
		dir.y = 0.0f;
		float len = dir.magnitude;
		if(len <= 2.0f)
		{
			//攻撃フラグオン
			Debug.Log("attack flg true!!");
			return;
		}
	}

	void Trigger_PatternRepeat()
	{
		// Logs and resets counter once it reaches EnemyMoveLoopCount.
		if(counter >= EnemyMoveLoopCount)
		{
			//攻撃フラグオン
			Debug.Log("attack flg true!!");
			counter = 0;
			return;
		}
		
	}
	
	private enum eChrMarker
	{
		/// <summary>
		/// NONE is 0 and the following markers take 1 through 4 in order.
		/// </summary>
		NONE	= 0,
		PLAYER,
		ENEMY,
		SELECT,
		TREASURE,
	};

	public enum eAIType
	{
		NONE = 0,
		PLAYER_HP,				//ターゲットのHPを参照している。
		SELF_HP,				//設定されたキャラクター本人のHPを参照している。
		TURN_ELAPSED,			//ターン経過
	};

	public class CharaStatus
	{
		public ChrDefine.eStatus mBufStatus;	//バフ
		public int mBufTurn;					//ターン
		public float mRate;						//倍率

		/// <summary>
		/// A new status has no buff, zero turns and a rate of 1.
		/// </summary>
		public CharaStatus( )
		{
			mBufStatus = ChrDefine.eStatus.NONE;
			mBufTurn = 0;
			mRate = 1;							//通常
		}
	}

	/// <summary>
	/// The movement vector is passed by ref so a handler can change it in place.
	/// </summary>
	public delegate void MoveProcDelegate(ref  Vector3 vMove);
	public delegate void AIProcDelegate();
	private delegate void ConditionProcDelegate();
	private delegate void AttackProcDelegate();
	
}
