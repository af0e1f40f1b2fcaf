/*
 * Battle helpers for a board where three player characters form a triangle over enemies. A touch
 * picks a character (CheckTouchMedal). Triangle geometry (ChkCharaInTriangle) decides which
 * enemies are enclosed, and that result drives nervous animations and team-skill rolls.
 * CalcAddDamageEnemy combines triangle perimeter, combo count, element and critical rolls into one
 * damage number. A grid of entry positions with occupancy rules supports placement, and coroutines
 * animate attack labels, damage digits and a screen flash. Shared state ties the paths together:
 * mAttackStartChr drives slow-down and touch-effect cleanup, bFeverTime suppresses or changes
 * several paths, and mReqTeamSkillInfoQue queues team skills and blocks repeats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class BattleSystem : SystemBase<BattleSystem> {
/// <summary>
/// Applies the owner's damage to each live character in the list and spawns a hit effect whose kind
/// depends on the owner's enemy category. An empty list returns before any work; null or destroyed
/// entries are skipped by the Unity bool check.
/// </summary>
public void HitEnemyLineAttack(AppCharacter _owner, List<AppCharacter> _chrlist) {
  if (_chrlist.Count <= 0) {
    return;
  }

  foreach (var chr in _chrlist) {
    if (!chr) continue;
    chr.AddDamagePlayer(_owner);
    // NORMAL and MONSTER owners pass no attack type and name themselves as source. HUMAN owners
    // pass GUN with no source. Any other category gets damage but no effect.
    if (_owner.mEmCtg == ChrDefine.eEnemyCategory.NORMAL) {
      chr.CreateEffect(chr, ChrDefine.eAttackType.NONE, 0, 0, true, _owner);
    } else if (_owner.mEmCtg == ChrDefine.eEnemyCategory.HUMAN) {
      chr.CreateEffect(chr, ChrDefine.eAttackType.GUN, 0, 0, true, null);
    } else if (_owner.mEmCtg == ChrDefine.eEnemyCategory.MONSTER) {
      chr.CreateEffect(chr, ChrDefine.eAttackType.NONE, 0, 0, true, _owner);
    }
  }
}


  /// <summary>
  /// 敵側からの攻撃開始要求にて
  /// 攻撃スローが発生するか判定
  /// </summary>
  /// <returns></returns>
  public float GetAttackSlowSpeed() {
    // Returns 0.01 (one hundredth speed) while some character has started an attack input, except
    // during the enemy attack step, which always runs at full speed.
    if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.EM_ATTACK) return 1.0f;
    if (mAttackStartChr != null) return 0.01f;
    return 1.0f;
  }
  public float GetAttackSlowSpeed(AppCharacter _enemy) {
    // Same as the parameterless version, but only objects tagged "Enemys" without FlgNotSlow can
    // be slowed; anything else gets 1.0.
    if (_enemy.tag != "Enemys") return 1.0f;
    if (_enemy.FlgNotSlow) return 1.0f;
    if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.EM_ATTACK) return 1.0f;
    if (mAttackStartChr != null) return 0.01f;
    return 1.0f;
  }
  public bool IsAttackSlow() {
    return (mAttackStartChr != null);
  }

  public float getAttackInputTimePar()
  {
    if (bFeverTime)
    {
      // Gives a 0..1 fill ratio for the input gauge, from the fever timer during fever and from
      // the attack input timer otherwise. A zero or negative maximum yields 0 instead of dividing.
      // Example: 3 of 10 seconds left gives 0.3.
      return (mFeverTimeCount <= 0.0f) ? 0.0f : mFeverTimeCount / mFeverTimeCountMax;
    }
    return (mAttackInputTimeMax <= 0.0f) ? 0.0f : mAttackInputTime / mAttackInputTimeMax;
  }
  public void addAttackInputTime(float time)
  {
    // Extends the gauge maximum; once the running total passes 10 it drops back to 1.0 rather than
    // clamping at 10.
    mAttackInputTimeMax += time;
    if (mAttackInputTimeMax > 10.0f)
    {
      mAttackInputTimeMax = 1.0f;
    }
  }
  public Vector3 getAttackInputCharacterScreenPos()
  {
    Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
    if (mAttackStartChr != null)
    {
      Vector3 WorldPos = mAttackStartChr.transform.position;
      // Two-step projection: world to viewport with the battle camera, then viewport to screen
      // pixels with the UI layer camera found by path.
      pos = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera().WorldToViewportPoint(WorldPos);
      pos = GameObject.Find("QuestMainMenu/UILayer/Camera").GetComponent<Camera>().ViewportToScreenPoint(pos);
      // Moves the origin to screen centre and rescales to a 1280-unit-high space. Example: height
      // 720, width 1280, pixel x 1000 gives (1000 - 640) * 1280/720 = 640.
      pos.x = (pos.x - Screen.width * 0.5f) * (1280.0f / Screen.height);
      pos.y = (pos.y - Screen.height * 0.5f) * (1280.0f / Screen.height);
    }
    return pos;
  }
  /// <summary>
  /// entryListを作る
  /// </summary>
  public void CreateMedalPositionList()
  {
    mEntryPositionList.Clear();
    // Splits the map span into mBoardSplitHorizontal by mBoardSplitVertical cells; width is made
    // positive with Abs, while height keeps the sign of MAPBASE_Z.
    float width = System.Math.Abs(MAPBASE_X * 2.0f / this.mBoardSplitHorizontal);
    float height = MAPBASE_Z * 2.0f / this.mBoardSplitVertical;
    for (int h = 0; h < this.mBoardSplitHorizontal; h++)
    {
      for (int v = 0; v < this.mBoardSplitVertical; v++)
      {
        // Cells step +x per column and -z per row, and the negative rect height makes each cell
        // extend toward smaller z. A cell's list index is h * mBoardSplitVertical + v, which
        // ChkMedalPositionList decodes.
        Rect rect = new Rect(MAPBASE_X + width * h, MAPBASE_Z - height * v, width, -height);
        // Averaging the min and max twice each is simply the cell centre; the z centre then gets
        // the MAPBASE_ADD_Z offset.
        float x = (rect.xMin + rect.xMin + rect.xMax + rect.xMax) / 4.0f;
        float y = ((rect.yMin + rect.yMin + rect.yMax + rect.yMax) / 4.0f) + MAPBASE_ADD_Z;
        Vector3 position = new Vector3(x, mEntryHeight, y);
        mEntryPositionList.Add(position);
      }
    }

    //使用可能リスト作成
    int Cnt = this.mBoardSplitHorizontal * this.mBoardSplitVertical;
    // mvPlListEntryNo is rebuilt as the list of free cell indices, starting with every index.
    this.mvPlListEntryNo.Clear();
    for (int i = 0; i < Cnt; i++)
    {
      this.mvPlListEntryNo.Add(i);
    }

    //すでに配置されているところはfalse
    if (this.mvPlListEntry.Count <= 0)
    {
      // The occupant table is sized only when empty, so existing occupants survive repeated calls;
      // its length is assumed to match the grid.
      for (int i = 0; i < Cnt; i++)
      {
        this.mvPlListEntry.Add(null);
      }
    }

    Cnt = this.mBoardSplitHorizontal * this.mBoardSplitVertical;
    List<AppCharacter> list = this.mPlListEntry;
    for (int i = 0; i < Cnt; i++)
    {
      // A cell is removed from the free list only if its occupant is still in mPlListEntry;
      // occupants not in that list leave the cell counted as free.
      if (!mvPlListEntry[i]) continue;
      for (int iRand = 0; iRand < list.Count; iRand++)
      {
        if (mvPlListEntry[i] == list[iRand])
        {
          this.mvPlListEntryNo.Remove(i);
          break;
        }
      }
    }
  }
  /// <summary>
  /// 四角確認
  /// </summary>
  /// <param name="point"></param>
  /// <returns></returns>
  public bool ChkMedalPositionList(int point)
  {
    //四角確認
    int cntA, cntB;
    // Decodes a cell index back into column cntA and row cntB using the same layout as
    // CreateMedalPositionList. Example: with 4 rows, point 9 is column 2, row 1.
    cntA = point / this.mBoardSplitVertical;
    cntB = point % this.mBoardSplitVertical;

    //自分と十字
    int cntChr = 0;
    // Rejects the cell if it or any of its four edge neighbours is occupied; the bounds checks
    // keep border cells from indexing outside the grid.
    if (this.mvPlListEntry[cntA * this.mBoardSplitVertical + cntB]) cntChr++;
    if ((cntA > 0) && (this.mvPlListEntry[(cntA - 1) * this.mBoardSplitVertical + cntB])) cntChr++;
    if ((cntA < this.mBoardSplitHorizontal - 1) && (this.mvPlListEntry[(cntA + 1) * this.mBoardSplitVertical + cntB])) cntChr++;
    if ((cntB > 0) && this.mvPlListEntry[cntA * this.mBoardSplitVertical + (cntB - 1)]) cntChr++;
    if ((cntB < this.mBoardSplitVertical - 1) && this.mvPlListEntry[cntA * this.mBoardSplitVertical + (cntB + 1)]) cntChr++;

    if (cntChr > 0) return (false);

    //横斜め
    cntChr = 0;
    // Counts occupants elsewhere in the same column index range, i.e. other rows of this column;
    // two or more reject the cell.
    for (int i = 0; i < this.mBoardSplitVertical; i++)
    {
      if (i == cntB) continue;

      if (this.mvPlListEntry[cntA * this.mBoardSplitVertical + i]) cntChr++;
    }

    if (cntChr >= 2) return (false);  //横に2つある

    //縦斜め
    for (int i = 0; i < this.mBoardSplitHorizontal; i++)
    {
      if (i == cntA) continue;

      // cntChr is not reset after the first scan, so this scan's count adds to it. One occupant in
      // each direction totals 2 and also rejects.
      if (this.mvPlListEntry[i * this.mBoardSplitVertical + cntB]) cntChr++;
    }

    if (cntChr >= 2) return (false);  //縦に2つある

    return (true);
  }
  /// <summary>
  /// トライアングル内敵の能天気を解除する
  /// </summary>
  public void ReqEnemyNervous(AppCharacter _chr1, AppCharacter _chr2, AppCharacter _chr3)
  {
    // Plays the nervous animation on live enemies that carry flag bit 0x20000000 in mChrF and sit
    // inside the triangle of the three characters.
    foreach (AppCharacter nv_ene in this.mEmEntryList) {
      if (nv_ene == null) continue;
      if (!Utility.tstFLAG(nv_ene.mChrF, 0x20000000u)) continue;
      if (nv_ene.isDead()) continue;
  //敵がトライアングルの中に入って居るかどうか調べる
      if (this.ChkCharaInTriangle(_chr1, _chr2, _chr3, nv_ene)) {
  //敵が緊張中になっているかどうか調べる
        if (nv_ene.mNowAnimObj.name != nv_ene.mAnimDir + "nervous") {
          // The animation name check keeps an already nervous enemy from restarting the animation
          // and stacking the follow effect.
          nv_ene.animReq(AnimBase.eANIMNO.ENEMY_NERVOUS, 0.0f);
          nv_ene.CreateEffectFollow(nv_ene, "eff_cm_1020_00");
        }
      }
    }
  }
  /// <summary>
  /// 敵がトライアングルの中に入って居るかどうか調べる
  /// </summary>
  /// <param name="_chr0"></param>
  /// <param name="_chr1"></param>
  /// <param name="_chr2"></param>
  /// <param name="_target"></param>
  /// <returns></returns>
	public bool ChkCharaInTriangle(AppCharacter _chr0, AppCharacter _chr1, AppCharacter _chr2, AppCharacter _target)
	{
		// Works in the xz plane. The target's test point is its position plus mCenterPos (x to x,
		// y to z) scaled by its x scale.
		Vector3 vecA	= _chr0.transform.position;
		Vector3 vecB	= _chr1.transform.position;
		Vector3 vecC	= _chr2.transform.position;
		Vector3 vecD	= _target.transform.position;
		float scalerate	= _target.transform.localScale.x;

		vecD.x			+= (_target.mCenterPos.x * scalerate);
		vecD.z			+= (_target.mCenterPos.y * scalerate);

		//重心値の取得
		Vector3 vecNew	= vecA + vecB + vecC;
		vecNew.y		= 0.0f;
		vecNew.x		*= (1 / 3.0f);
		vecNew.z		*= (1 / 3.0f);
		//敵の当たり判定の半径分の移動
		vecNew			-= vecD;
		// The test point is pushed toward the triangle centroid by at most the scaled hit radius,
		// so an enemy whose circle reaches across an edge still counts. A target exactly at the
		// centroid gives a zero vector from Normalize and is not moved.
		vecNew.Normalize();
		vecNew.x		*= (scalerate * _target.mCenterRadius);
		vecNew.z		*= (scalerate * _target.mCenterRadius);

		vecD			+= vecNew;

		// Twice the signed area of ABC; its sign gives the winding, which the test needs because
		// the three characters can be in any order.
		float outside	= (vecA.x * (vecB.z - vecC.z)) + (vecB.x * (vecC.z - vecA.z)) + (vecC.x * (vecA.z - vecB.z));

		float a0		= (vecD.x * (vecA.z - vecB.z)) + (vecA.x * (vecB.z - vecD.z)) + (vecB.x * (vecD.z - vecA.z));
		float a1		= (vecD.x * (vecB.z - vecC.z)) + (vecB.x * (vecC.z - vecD.z)) + (vecC.x * (vecD.z - vecB.z));
		float a2		= (vecD.x * (vecC.z - vecA.z)) + (vecC.x * (vecA.z - vecD.z)) + (vecA.x * (vecD.z - vecC.z));

		bool flgHit		= true;
		// The point is inside when each sub-triangle (D with an edge) has the winding of ABC; zero
		// values pass, so points on an edge count as inside.
		if (outside < 0)
		{
			if (a0 > 0) flgHit = false;
			if (a1 > 0) flgHit = false;
			if (a2 > 0) flgHit = false;
		} else
		{
			if (a0 < 0) flgHit = false;
			if (a1 < 0) flgHit = false;
			if (a2 < 0) flgHit = false;
		}

		return flgHit;
	}
  /// <summary>
  /// スキル召喚処理
  /// 成立した場合はtrueを返す
  /// </summary>
  /// <param name="_chr0"></param>
  /// <param name="_chr1"></param>
  /// <param name="_chr2"></param>
  /// <returns></returns>
  public bool TeamSkillRaffle(AppCharacter _chr0, AppCharacter _chr1, AppCharacter _chr2) {
    // Requires all three characters, at least one configured team skill, no fever time and not the
    // first tutorial stage.
    if (_chr0 == null) return false;
    if (_chr1 == null) return false;
    if (_chr2 == null) return false;

    if (this.mTeamSkillList.Count <= 0) return false;
    if (bFeverTime) return false;

    if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) return false;

    //座標が敵トライアングルの範囲にないとだめ
    bool FlgInTri = false;
    // At least one enemy must lie inside the triangle. Unlike ReqEnemyNervous, this loop skips
    // null enemies but not dead ones.
    foreach (AppCharacter chr in this.mEmEntryList) {
      if (chr == null) continue;
      if (this.ChkCharaInTriangle(_chr0, _chr1, _chr2, chr)) {
        FlgInTri = true;
        break;
      }
    }

    if (!FlgInTri) return (false);

    bool FlgNew = false;
    // Anything GetFixTeamSkill returns is queued, and the queue is what later blocks the same trio
    // from being drawn again.
    SkillInfo Skill = GetFixTeamSkill(_chr0, _chr1, _chr2);
    if (Skill != null) {
      mReqTeamSkillInfoQue.Enqueue(Skill);
      FlgNew = true;
    }

    return (FlgNew);
  }
  public SkillInfo GetFixTeamSkill(AppCharacter _chr0, AppCharacter _chr1, AppCharacter _chr2) {
    List<AppCharacter> Charas = new List<AppCharacter>();
    Charas.Add(_chr0);
    Charas.Add(_chr1);
    Charas.Add(_chr2);
    // Sorting by ChrType makes the trio order-independent for both the duplicate check and the id
    // match; the caller's order is kept in mChrOrder.
    Charas.Sort((x, y) => string.Compare(x.ChrType, y.ChrType));

    for (int addcount = 0; addcount < this.mTeamSkillList.Count; ++addcount) {
      int cnt = 0;
      TeamSkillSetting setting = this.mTeamSkillList[addcount];

      //確率判定
      float per = float.Parse(setting.team_skill_value_1, System.Globalization.CultureInfo.InvariantCulture);
      // Each setting gets its own roll using team_skill_value_1 as the probability, so a failed
      // roll moves on to the next setting.
      if (!SkillInvocationDecision(per)) continue;

      //すでに動いているものは除く
      bool FlgPush = false;
      // Skips the setting when any queued skill already holds the same three character types. The
      // check does not depend on the setting, so a queued trio blocks every setting after its
      // roll.
      if (mReqTeamSkillInfoQue.Count > 0) {
        foreach (SkillInfo skill in mReqTeamSkillInfoQue) {
          if ((Charas[0].ChrType == skill.mChr[0].ChrType) &&
              (Charas[1].ChrType == skill.mChr[1].ChrType) &&
              (Charas[2].ChrType == skill.mChr[2].ChrType)) {
            FlgPush = true;
            break;
          }
        }
      }
      if (FlgPush) continue;

      string[] ids = setting.team_skill_chara_id.Split(',');
      for (int i = 0; i < 3; ++i) {
        for (int k = 0; k < ids.Length; k++) {
          // cnt counts every character/id match and is cumulative across characters. The skill
          // fires as soon as it reaches 3, and the first matching setting in list order wins.
          if (Charas[i].ChrType == "chara_" + ids[k]) {
            cnt++;
            if (cnt >= 3) {
              //発動
              SkillInfo skill = new SkillInfo();
              skill.mChr[0] = Charas[0];
              skill.mChr[1] = Charas[1];
              skill.mChr[2] = Charas[2];
              skill.mChrOrder[0] = _chr0;
              skill.mChrOrder[1] = _chr1;
              skill.mChrOrder[2] = _chr2;
              skill.mSkill = setting;

              Debug.Log("set skill");
              return (skill);
            }
          }
        }
        // Because cnt is cumulative, this break only fires when the first sorted character matched
        // no id.
        if (cnt <= 0) break;
      }
    }
    return (null);
  }



  private void UpdateStandbyView() {
    if (bFeverTime) return;
    // Outside fever, resets medal_01..medal_03 to the "medal_00" sprite from the atlas of deck
    // entries 0..2 respectively.
    Transform medalParent = GameObject.Find("BattleUI/header_base/header_medal").transform;
    if (medalParent) {
      for (int i = 1; i < 4; i++) {
        Transform child = medalParent.FindChild("medal_0" + i);
        if (child) {
          UISprite medal = child.GetComponent<UISprite>();
          medal.atlas = SystemBase<BattleResManager>.Instance.GetLoadResource(mPlListDeck[i-1].ChrAsset, "atlas_" + mPlListDeck[i-1].ChrAsset).GetComponent<UIAtlas>();
          medal.spriteName = "medal_00";
        }
      }
    }
  }
  /// <summary>
  /// スキル発動率抽選処理
  /// 成功した場合はtrueを返す
  /// </summary>
  /// <param name="_probability"></param>
  public bool SkillInvocationDecision(float _probability)
  {
    // Succeeds when the draw from GetRandRange(1, 101) is no greater than _probability.
    int rand = GetRandRange(1, 101);

    if (rand <= _probability)
    {
      return (true);
    }
    return (false);
  }
	/// <summary>
	/// タッチエフェを消す
	/// </summary>
	public void RemoveTouchEft(AppCharacter _chr, int _opt=0)
	{
    if (_chr.mTouchEft == null) return;

    SystemBase<EffectControlSystem>.Instance.RemoveEft(_chr.mTouchEft, "eff_cm_1000_00");
    SystemBase<EffectControlSystem>.Instance.RemoveEft(_chr.mTouchEft, "eff_cm_1001_00");

    // Only _opt 1 destroys the touch effect object and clears the reference; other values just
    // remove the two effects from it.
    if (_opt == 1)
    {
      Destroy(_chr.mTouchEft);
      _chr.mTouchEft = null;
    }
	}
  /// <summary>
  /// タッチエフェを消す
  /// </summary>
  public void RemoveTouchEftAll()
  {
    Debug.Log("Run RemoveTouchEftAll...");
    foreach (var chr in mPlListEntry)
    {
      if (chr.mTouchEft != null)
      {
        SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.mTouchEft, "eff_cm_1000_00");
        SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.mTouchEft, "eff_cm_1001_00");
        // The character that began the attack gets a different closing effect from the rest before
        // every touch effect is destroyed.
        if (chr == mAttackStartChr)
        {
          chr.CreateEffectOne(chr, "eff_cm_1004_00");
        }
        else
        {
          chr.CreateEffectOne(chr, "eff_cm_1005_00");
        }

        Destroy(chr.mTouchEft);
        chr.mTouchEft = null;
      }
    }
  }
  /// <summary>
  /// チームメンバーのタッチエフェを消す
  /// </summary>
  public void RemoveTouchEftMember()
  {
    Debug.Log("Run RemoveTouchEftMember...");
    foreach (var chr in mPlListEntry)
    {
      // Keeps the attacking character's touch effect and closes only the other members'.
      if (chr == mAttackStartChr) continue;
      if (chr.mTouchEft != null)
      {
        SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.mTouchEft, "eff_cm_1001_00");
        SystemBase<EffectControlSystem>.Instance.CreateEft(chr.mTouchEft, "eff_cm_1005_00", "Joint");
        Destroy(chr.mTouchEft);
        chr.mTouchEft = null;
      }
    }
  }

	/// <summary>
	/// 戦力表示生成
	/// </summary>
	public void CreatePowerLabel(int point, GameObject obj)
	{
		// The displayed value is the absolute value of point, formatted with the player damage
		// string.
		int point2 = (point >= 0) ? point : point * -1;

		string pPoint	= string.Format(LabelingGetter.add_damage_string_forplayer, point2);

    ChrDefine.eElement elm = obj.GetComponent<AppCharacter>().mElement;
    AppLabeling.BouceType type = AppLabeling.BouceType.Damage;
	  // Spirit, skill and body elements get their own bounce style; any other element keeps the
	  // plain Damage style.
	  switch(elm)
	  {
	  case ChrDefine.eElement.SPIRIT:
	    type	= AppLabeling.BouceType.Power_Spirit;
	    break;
	  case ChrDefine.eElement.SKILL:
	    type	= AppLabeling.BouceType.Power_Skill;
	    break;
	  case ChrDefine.eElement.BODY:
	    type	= AppLabeling.BouceType.Power_Body;
	    break;
	  }

	  // The camera is passed as a getter so the label can use whatever battle camera is current
	  // when it is drawn.
	  Func<Camera> getter = ()=>{return SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();};
	  AppLabeling.View(obj, pPoint, type, getter);
	}

	/// <summary>
	/// 攻撃力ラベル更新
	/// </summary>
	public IEnumerator UpdateAtkPowerLabel(List<AppCharacter> _chrlist, bool _flgscale = true)
	
	{
	  // mFlgAtkLabelStg is true while this coroutine runs and is cleared on the empty-list exit as
	  // well.
	  if (_chrlist.Count <= 0)
	  {
	  	mFlgAtkLabelStg = false;
	  	yield break;
	  }
	  mFlgAtkLabelStg = true;

		int dif		= 0;
		// Scale grows by this amount every frame, not every second, so total growth depends on
		// frame rate.
		float scale	= ATKLABEL_SCALE_FRAME/ATKLABEL_UPDATE_TIME;
		float time	= 0.0f;
	  AppCharacter chr;
		while (time < ATKLABEL_UPDATE_TIME)
		{
			for (int i = 0; i < _chrlist.Count; ++i)
			{
				chr		= _chrlist[i];
				// Interpolates linearly from mAttackBefore to mAttack over ATKLABEL_UPDATE_TIME
				// seconds, truncating to int. Example: 100 to 200 at half time shows 150.
				dif		= (int)(chr.mAttack - chr.mAttackBefore);
				dif		=  (int)(dif * time/ATKLABEL_UPDATE_TIME);
				int work	= (int)(chr.mAttackBefore + dif);
			  chr.PowerLabelOverWrite(work);
				if  (_flgscale)
				{
					chr.mPowerLabel.transform.localScale
					  += new Vector3(scale, scale, 0.0f);
					chr.mAttackMidLabelScale = chr.mPowerLabel.transform.localScale.x;
				}
			}
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		// The last frame stops short of time reaching the limit, so the exact final attack value
		// is written afterwards.
		for (int i = 0; i < _chrlist.Count; ++i)
		{
			chr		= _chrlist[i];
			chr.PowerLabelOverWrite((int)chr.mAttack);
		}

	  mFlgAtkLabelStg = false;
		yield break;
	}
	/// <summary>
	/// 攻撃力ラベル更新(属性有利、不利確定前)
	/// </summary>
	IEnumerator UpdateAtkPowerLabel_Element(List<AppCharacter> _chrlist, AppCharacter _targetchr)
	{
	  if (_chrlist.Count <= 0)
	  	yield break;

	  // Resets each label to the current attack and to the scale left by UpdateAtkPowerLabel, then
	  // animates toward the element-adjusted value over a fixed number of frames.
	  mFlgAtkLabelStgPre = true;
	  string num = string.Empty;
		float scaleBig			= ATKLABEL_SCALE_ELEMENT_BIG_FRAME/ATKLABEL_UPDATE_FRAME;
		float scaleSmall		= ATKLABEL_SCALE_ELEMENT_SMALL_FRAME/ATKLABEL_UPDATE_FRAME;
		float scale				= scaleBig;
	  AppCharacter chr;
		for (int i = 0; i < _chrlist.Count; ++i)
		{
			chr = _chrlist[i];
			// mAttackMidElement is the running displayed value and starts at the unadjusted
			// attack.
			chr.mAttackMidElement = chr.mAttack;
			if (chr.mPowerLabel)
			{
				UILabel lb = chr.mPowerLabel.GetComponent<UILabel>();
				if (lb)
				{
					int atk = (int)chr.mAttack;
					lb.text = atk.ToString();
					chr.mPowerLabel.transform.localScale = new Vector3(chr.mAttackMidLabelScale, chr.mAttackMidLabelScale, 0.0f);
				}
			}
		}

		for (int frame = 0; frame < ATKLABEL_UPDATE_FRAME; ++frame)
		{
			for (int i = 0; i < _chrlist.Count; ++i)
			{
				chr = _chrlist[i];
				if (chr.mPowerLabel)
				{
					UILabel lb = chr.mPowerLabel.GetComponent<UILabel>();
					if (lb)
					{
						float rate = chr.GetElementDamageRate(_targetchr.mElement);
						if (rate == 1.0f) continue;
						if (rate < 1.0f)
							{ scale = scaleSmall; }
						else
							{ scale = scaleBig; }

						// Each frame adds one share of the element bonus or penalty. Example:
						// attack 1000, rate 1.5, 10 frames adds 50 per frame and ends at 1500. A
						// neutral rate of 1.0 skips the label entirely.
						float fAttack			= chr.mAttack * (rate - 1.0f)/ATKLABEL_UPDATE_FRAME;
						chr.mAttackMidElement	+= fAttack;
						num						= lb.text;
						int atk					= (int)chr.mAttackMidElement;
						num						= atk.ToString();
						lb.text					= num;
						chr.mPowerLabel.transform.localScale
						    += new Vector3(scale, scale, 0.0f);
					}
				}
			}
			yield return new WaitForEndOfFrame();
		}

		// Writes the exact truncated attack * rate, removing any drift from per-frame
		// accumulation.
		for (int i = 0; i < _chrlist.Count; ++i)
		{
			chr = _chrlist[i];
			if (chr.mPowerLabel)
			{
				UILabel lb = chr.mPowerLabel.GetComponent<UILabel>();
				if (lb)
				{
				  float rate = chr.GetElementDamageRate(_targetchr.mElement);
					int attack = (int)(chr.mAttack * rate);
					lb.text = attack.ToString();
				}
			}
		}

	  mFlgAtkLabelStgPre = false;
		yield break;
	}
  /// <summary>
  /// ダメージラベル生成
  /// </summary>
  /// <param name="_totaldmg"></param>
  public void CreateDmgLabel(AppCharacter _chr, int _totaldmg, bool _opt=false)
  {
    if (_chr == null) return;
    // The label object is created once per character under DamageLabelBox and reused on later
    // hits.
    if (!_chr.mDmgLabelObj)
    {
      _chr.mDmgLabelObj = FactoryPrefab.Create(
        SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.ui_quest_asset, "UI_parts_damage_value"),
        GameObject.Find("DamageLabelBox"));

      _chr.mDmgLabelObj.name = "dmglabel_" + _chr.name;
    }

    Animator anim = _chr.mDmgLabelObj.GetComponent<Animator>();
    if (!anim)
    {
      Debug.Log("not found animator");
      _chr.mFlgDmgUpdate = false;
      return; //アニメータない?
    }

    //ダメージ数を格納
    _chr.mDmgLabelObj.SetActive(false);

    string totaldmg = _totaldmg.ToString();
    int len = totaldmg.Length;
    Transform child = null;
    //111の場合　child:damage_3 ([1] 1[2] 1[3] 1)を探索
    
    int num = 1;
    // Digits are written from the least significant, into children damage_1, damage_10, damage_100
    // and so on. Example: 345 puts 5, 4 and 3 into those three.
    for (int i = 1; i < len + 1; ++i)
    {
      child = _chr.mDmgLabelObj.transform.FindChild("damage_" + num);
      if (child)
      {
        UILabel lb = child.GetComponent<UILabel>();
        if (lb)
        {
          lb.text = totaldmg[totaldmg.Length - i].ToString();
          lb.color = Color.white;
        }
      }
      num *= 10;
    }
    child.GetComponent<UILabel>().color = Color.white;

    _chr.mDmgLabelObj.SetActive(true);

    //ダメージ数によってアニメを変える
    if (_totaldmg >= 1000000)
    {
      // Chooses the animation by size: 1,000,000 or more, 10,000 or more, or smaller.
      anim.Play("Base Layer.UI_parts_anim_damage_10000000");
    }
    else if (_totaldmg >= 10000)
    {
      anim.Play("Base Layer.UI_parts_anim_damage_100000");
    }
    else
    {
      anim.Play("Base Layer.UI_parts_anim_damage_1000");
    }

    // The coroutine sets mFlgDmgUpdate for about one second and destroys the label afterward only
    // when _opt is true.
    StartCoroutine(DmgLabelUpdate(_chr, _chr.mDmgLabelObj, _opt));
  }
  IEnumerator DmgLabelUpdate(AppCharacter _chr, GameObject _obj, bool _flg=false)
  {
    _chr.mFlgDmgUpdate = true;
    float timer	= 0.0f;
    while (timer < 1.0f)
    {
      timer	+= Time.deltaTime;
      yield return new WaitForEndOfFrame();
    }
    if (_flg)
    {
      Destroy(_obj);
    }

    _chr.mFlgDmgUpdate = false;
    yield break;
  }
	/// <summary>
	/// 画面を光らせる
	/// </summary>
	public void FlashScreen()
	{
	  Transform panel = GameObject.Find("QuestMainMenu").transform;
	  if (!panel)
	  {
	    Debug.Log ("QuestMainMenu not found...");
	    return;
	  }

		Transform child	= panel.FindChild("UILayer/Panel/BattleUI/flash_mask");
		if (!child)
		{
	    Debug.Log ("flashmask not found...");
			return;
		}

		UIWidget	widget	= child.GetComponent<UIWidget>();
		if (!widget)
		{
	    Debug.Log ("UIWidget not found...");
			return;
		}

		// Waits 0.1 s, fades the mask to half-transparent white over 0.1 s, then hands off to a
		// fade-out to fully transparent over another 0.1 s.
		StartCoroutine(FlashMaskFadeIn(widget));
	}
  IEnumerator FlashMaskFadeIn(UIWidget _widget)
  {
		float delay	= 0.0f;
		while (delay < 0.1f)
		{
		  delay	+= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	  Color startcolor	= _widget.color;
	  Color endcolor		= new Color(1.0f, 1.0f, 1.0f, 0.5f);
	  float timer			= 0.0f;
	  float fadetime		= 0.1f;
	  // Lerp clamps t, so a final frame that overshoots fadetime still ends exactly on endcolor.
	  while (timer < fadetime)
	  {
		  timer				+= Time.deltaTime;
	    _widget.color			= Color.Lerp(startcolor, endcolor, timer/fadetime);
	    yield return new WaitForEndOfFrame();
	  }
		StartCoroutine(FlashMaskFadeOut(_widget));

		yield break;
	}
  IEnumerator FlashMaskFadeOut(UIWidget _widget)
  {
	  Color startcolor		= _widget.color;
	  Color endcolor		= new Color(1.0f, 1.0f, 1.0f, 0.0f);
	  float timer			= 0.0f;
	  float fadetime		= 0.1f;
	  while (timer < fadetime)
	  {
		  timer				+= Time.deltaTime;
	    _widget.color			= Color.Lerp(startcolor, endcolor, timer/fadetime);
	    yield return new WaitForEndOfFrame();
	  }
	}
  /// <summary>
  /// 三角形エリアに応じた攻撃力のレートを計算
  /// </summary>
  /// <param name="_PosA"></param>
  /// <param name="_PosB"></param>
  /// <param name="_PosC"></param>
  /// <returns></returns>
  public eTryAreaRate GetTriangleScaleRate(Vector3 _PosA, Vector3 _PosB, Vector3 _PosC) {
    //辺の長さ取る
    float dir1 = Vector3.Distance(_PosA, _PosB);
    float dir2 = Vector3.Distance(_PosB, _PosC);
    float dir3 = Vector3.Distance(_PosC, _PosA);

    // The rate is chosen by the triangle's perimeter, not its area. Example: sides 3, 4 and 5 give
    // 12.
    dir1 = dir1 + dir2 + dir3;

    eTryAreaRate rate = eTryAreaRate.BASE;
    // Picks the first band, MIN to MAX, whose TRI_AREA_RATE threshold the perimeter does not
    // exceed.
    if (dir1 <= SystemBase<BattleSystem>.Instance.TRI_AREA_RATE_1) {
      rate = eTryAreaRate.MIN;
    } else if (dir1 <= SystemBase<BattleSystem>.Instance.TRI_AREA_RATE_2) {
      rate = eTryAreaRate.MIN_PLUS;
    } else if (dir1 <= SystemBase<BattleSystem>.Instance.TRI_AREA_RATE_3) {
      rate = eTryAreaRate.BASE;
    } else if (dir1 <= SystemBase<BattleSystem>.Instance.TRI_AREA_RATE_4) {
      rate = eTryAreaRate.MAX_PLUS;
    } else {
      rate = eTryAreaRate.MAX;
    }

    return (rate);
  }

  private AppCharacter CheckTouchMedal(float param) {
    Vector3 mousepos = Input.mousePosition;
    // Uses the camera height as the depth so the screen point projects onto the ground plane, then
    // flattens y.
    mousepos.z = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera().transform.position.y;

    Vector3 pos = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera().ScreenToWorldPoint(mousepos);
    pos.y = 0.0f;

    float distBuf = 100000000.0f;
    AppCharacter workChr = null;
    for (int n = 0; n < PlListEntry.Count; n++) {
      AppCharacter chr = PlListEntry[n];
      if (chr == null) continue;
      // Characters disallowed by the tutorial input check are skipped, as are bound ones, except
      // in the player wait-start step.
      if (!GetCharaAttackInputTutorial(n)) continue;
      if (chr.IsBind() && MainStep != eMSTEP.PL_WAITSTART) continue;

      Vector3 chrpos = chr.transform.position;
      chrpos.y = 0.0f;
      float dist = Vector3.Distance(pos, chrpos);
      // The break returns the first character within range in list order; distBuf never gets to
      // compare a second candidate.
      if (dist < (SystemBase<BattleSystem>.Instance.mPlayerBaseScale + param)) {
        if (distBuf > dist) {
          distBuf = dist;
          workChr = chr;
          break;
        }
      }
    }

    return (workChr);
  }

  /// <summary>
  /// ダメージ計算
  /// </summary>
  /// <param name="_chr0"></param>
  /// <param name="_chr1"></param>
  /// <param name="_chr2"></param>
  private int CalcAddDamageEnemy(AppCharacter _chr0, AppCharacter _chr1, AppCharacter _chr2, AppCharacter _enemy) {
    float fAddDmg = 0.0f;
    float fAddDmgSum = 0.0f;

    //三角形範囲レートによる増減
    eTryAreaRate rate = this.GetTriangleScaleRate(
      _chr0.transform.position, _chr1.transform.position, _chr2.transform.position);

    // Fever forces the MIN triangle band regardless of shape.
    if (bFeverTime) rate = eTryAreaRate.MIN;

    //コンボ補正追加
    int fcombo = GetCombo();
    if (fcombo > 20) fcombo = 20;
    // Combo bonus, capped at 20: +5% per full 5 combos plus +1% per combo. Example: combo 12 gives
    // 1 + 0.10 + 0.12 = 1.22, and 20 gives 1.4.
    float fdmgPar = 1.0f + ((fcombo / 5) * 0.05f) + (fcombo * 0.01f);

    AppCharacter[] chrs = new AppCharacter[]{_chr0, _chr1, _chr2};
    foreach (var chr in chrs) {
      if (chr.IsParalysis()) continue;

      float RateX = 1.0f; //レートでかける数
      // The triangle band bonus uses a separate table for knives and guns and the general table
      // for all other types; bombs also get +0.1 per character in mDmgCharListBefore.
      if (chr.mAttackType == ChrDefine.eAttackType.KNIFE) {
        RateX += GetTryAreaRateKnife(rate);
      } else {
        if (chr.mAttackType == ChrDefine.eAttackType.GUN)
        {
          RateX += GetTryAreaRateGun(rate);
        }
        else
        {
          RateX += GetTryAreaRate(rate);
        }
      }
      if (chr.mAttackType == ChrDefine.eAttackType.BOMB) {
        RateX += (mDmgCharListBefore.Count() * 0.1f);
      }

      //最終戦力　戦力 + プラス戦力
      fAddDmg = chr.mAttack;
      // During fever each attacker's base attack is raised by half before the multipliers.
      if (bFeverTime)
      {
        fAddDmg = chr.mAttack + (chr.mAttack * 0.5f);
      }
      fAddDmg *= RateX;
      fAddDmg *= chr.GetElementDamageRate(_enemy.mElement);
      fAddDmg *= fdmgPar;

      //クリティカル抽選
      chr.mFlgCritical = chr.mFlgCriticalForce;
      // A forced critical skips the roll; either way mFlgCritical records the result for this hit,
      // and the damage is multiplied by mCriticalRate.
      float fCriticalRate = 1.0f;
      if (chr.mFlgCritical || SkillInvocationDecision(chr.mCriticalProbability)) {
        fCriticalRate = chr.mCriticalRate;
        chr.mFlgCritical = true;
        Debug.Log("critical");
      }
      fAddDmg *= fCriticalRate;
      fAddDmgSum += fAddDmg;
    }

    return ((int)fAddDmgSum);
  }

  //攻撃命令
	private int PreCalcAddDamageEnemy(AppCharacter _chr0, AppCharacter _chr1, AppCharacter _chr2) {
		//ダメージ計算
    float fAddDmg = 0.0f;
    // The target is the entry of mDmgCharListBefore at mDmgCharIdx; its element feeds the damage
    // calculation.
    AppCharacter target = mDmgCharListBefore[mDmgCharIdx];

    //ダメージ計算
    fAddDmg = CalcAddDamageEnemy(_chr0, _chr1, _chr2, target);

    //追加効果処理
    AppCharacter[] chrs = new AppCharacter[]{_chr0, _chr1, _chr2};
    foreach (var chr in chrs) {
      if (chr.IsParalysis()) continue;

      //バインドチェック
      if (chr.mAttackType == ChrDefine.eAttackType.TRAP && SkillInvocationDecision(chr.mRare)) {
        // Non-paralysed trap, chemical and heal attackers each roll against mRare: bind or poison
        // on the target (2, 5.0f), or a lunchbox item at the attacker.
        target.ReqChangeCondition(ChrDefine.eCondition.BIND, 2, 5.0f);
      }

      //ポイズンチェック
      if (chr.mAttackType == ChrDefine.eAttackType.CHEMICAL && SkillInvocationDecision(chr.mRare)) {
        target.ReqChangeCondition(ChrDefine.eCondition.POISON, 2, 5.0f);
      }

      //回復チェック
      if (chr.mAttackType == ChrDefine.eAttackType.HEAL && SkillInvocationDecision(chr.mRare)) {
        SystemBase<BattleSystem>.Instance.CreateItem(chr, ChrDefine.eItemType.LUNCHBOX, 1000.0f, 1, 1);
      }
    }

    // Each call counts one more combo hit on the target after the damage is computed.
    target.mComboNum++;
    return ((int)fAddDmg);
	}
}
