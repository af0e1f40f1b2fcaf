/*
 * Handles the battle-side behaviour of a character: what happens on death, building its hidden
 * stand-picture UI, its position marker, trail and hit effects, color flashes, status UI offsets,
 * the damage-label position, collision responses and damage dealt to the player. Most one-shot
 * effects are spawned on a temporary GameObject placed at BattleSystem.EFT_CREATE_HEIGHT, passed
 * to EffectControlSystem.CreateEft and then destroyed. Timed work goes through
 * QueboxCollection.Que with a delay value. Shared state lives in the BattleSystem singleton (enemy
 * entry list, player hit points, skills) and in this character's bit flags. SetUpChrMarker must
 * run before UpdateChrMarker, which reads mMarker, and ChangeOwnColor hands back to ReturnOwnColor
 * through the tween's completion callback.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクターの外部データ受け渡し用
/// </summary>
public partial class AppCharacter : MonoBehaviour
{
    #region こうげきじかん

    /// <summary>
    /// 宝かどうか
    /// </summary>
    public bool IsTreasure()
    {
        // Only the KIND_TREASURE bit of mEt2F is tested; other bits in that field do not affect
        // the result.
        return Utility.tstFLAG(mEt2F, (uint)FlagDefine.et2_f.KIND_TREASURE);
    }

    /// <summary>
    /// 死亡時の処理
    /// </summary>
    public void ExecDead()
    {
        // The TARGETING bit is cleared before KILL is set, so a dead character is flagged killed
        // and no longer flagged as targeting.
        Utility.clrFLAG(ref mChrF, (uint)Define.cf_e.TARGETING);
        Utility.orFLAG(ref mChrF, (uint)Define.cf_e.KILL);

        // Only objects tagged "Enemys" are removed from the battle and hidden; for any other tag
        // the method only changes the two flags above.
        if (gameObject.tag == "Enemys")
        {
            // Removal from EmEntryList comes before AddKillEmData records the kill, and both
            // happen at once rather than after the queued delay.
            SystemBase<BattleSystem>.Instance.EmEntryList.Remove(this);
            SystemBase<BattleSystem>.Instance.AddKillEmData(this);
            if (mTreasure != null)
            {
                SystemBase<BattleSystem>.Instance.GetTreasureCnt++;
                Debug.Log("create treasure");
                // The treasure is a live clone of mTreasure at this character's position. It is
                // raised one unit, laid flat by the 90° X rotation, scaled to 1.2 and moved to
                // Layer3D.
                GameObject treasure = (GameObject)Instantiate(mTreasure.gameObject, transform.position, transform.localRotation);
                treasure.SetActive(true);
                treasure.transform.position += Vector3.up;
                treasure.transform.localEulerAngles = new Vector3(90f, 0, 0);
                treasure.transform.localScale = Vector3.one * 1.2f;
                treasure.layer = LayerMask.NameToLayer("Layer3D");
                // The treasure effect is queued with the same 0.3 delay used to hide the enemy
                // below. The clone is destroyed 1.5 seconds after creation, so the effect is
                // spawned while the clone still exists.
                System.Action a = () =>
                {
                    SystemBase<EffectControlSystem>.Instance.CreateEft(treasure, "eff_cm_0252_00", "Joint2", Vector3.down * 0.7f, Vector3.zero);
                };
                QueboxCollection.Que.Add(new QueEntity_Default(a), 0.3f);
                Destroy(treasure.gameObject, 1.5f);
            }
            // Deactivation is queued instead of done at once, so the enemy stays visible until the
            // queued entry runs.
            System.Action action = () =>
            {
                gameObject.SetActive(false);
            };
            QueboxCollection.Que.Add(new QueEntity_Default(action), 0.3f);
        }
    }
    #endregion
    #region 絵セットアップ
    /// <summary>
    /// プレイヤキャラの立ち絵のセットアップ
    /// </summary>
    public void SetupPlayerTex()
    {
        // A non-null mStandObj means the stand package was already built, so repeated calls return
        // without creating another one.
        if (mStandObj != null)
            return;

        // BattleResManagerでプリロードしてFactoryで生成.
        var standAsset = SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.character_asset, "chara_stand");
        var packageObj = FactoryPrefab.Create(standAsset, GameObject.Find("StandBox"));
        // The name drops the text "Player" from this object's name; for example "Player2" gives
        // "chara_stand_2".
        packageObj.name = "chara_stand_" + name.Replace("Player", string.Empty);

        // mStandObj is set only inside this branch, so without an "All" child the guard above does
        // not stop a later call from building the package again.
        Transform standAll = packageObj.transform.FindChild("All");
        if (standAll)
        {
            UIWidget standAllwidget = standAll.GetComponent<UIWidget>();
            // A UIWidget is added to "All" only when one is missing, so calling this on a prepared
            // prefab leaves the existing widget alone.
            if (!standAllwidget)
            {
                standAll.gameObject.AddComponent<UIWidget>();
            }
            // Five slots are looked up as "stand_00" to "stand_04". Index 0 is the character
            // picture and the rest are the skill layers described below. mStandList must therefore
            // hold at least five entries.
            for (int PlNum = 0; PlNum < 5; PlNum++)
            {
                Transform standSpriteTran = standAll.FindChild("stand_0" + PlNum);
                if (standSpriteTran)
                {
                    UISprite standSprite = standSpriteTran.GetComponent<UISprite>();
                    if (standSprite)
                    {
                        // The atlas name is built from ChrAsset; if ChrAsset were "x" the lookup
                        // would be "atlas_x" inside the resource group "x".
                        var uiAtralsAsset = SystemBase<BattleResManager>.Instance.GetLoadResource(ChrAsset, "atlas_" + ChrAsset);
                        UIAtlas uiAtlas = uiAtralsAsset.GetComponent<UIAtlas>();
                        standSprite.atlas = uiAtlas;
                        // Slot 0 shows "stand_00" and all other slots share "stand_01", so the
                        // skill slots differ only in the tint applied next.
                        if (0 == PlNum)
                        {
                            standSprite.spriteName = "stand_00";
                        }
                        else
                        {
                            standSprite.spriteName = "stand_01";
                        }

                        //スキルの属性の色を変更
                        //内訳：0：キャラ絵、1：無効化スキル、2：加速スキル、3：射程スキル
                        if (0 != PlNum)
                        {
                            // Only the three elements listed get a tint; any other mElement value
                            // leaves the sprite's color as it came from the prefab.
                            switch(mElement)
                            {
                                case ChrDefine.eElement.SPIRIT:
                                    standSprite.color = STAND_COLOR_SPIRIT;
                                    break;
                                case ChrDefine.eElement.SKILL:
                                    standSprite.color = STAND_COLOR_SKILL;
                                    break;
                                case ChrDefine.eElement.BODY:
                                    standSprite.color = STAND_COLOR_BODY;
                                    break;
                            }
                        }
                    }
                    // The slot is stored and hidden even when it has no UISprite. Slots whose
                    // child is missing leave their mStandList entry unchanged.
                    mStandList[PlNum] = standSpriteTran;
                    mStandList[PlNum].gameObject.SetActive(false);
                }
            }

            // The whole package is kept but hidden; this method never makes it visible.
            mStandObj = packageObj;
            mStandObj.SetActive(false);
        }
    }
    /// <summary>
    /// Builds the enemy's stand package with four slots, each showing "stand00" from the atlas
    /// "atlas_" + ChrAsset + "_stand". Unlike the player version, the slots are not stored in
    /// mStandList.
    /// </summary>
    public void SetupEnemyTex()
    {
        // Same build-once guard as SetupPlayerTex.
        if (mStandObj != null)
            return;

        var packageObj = FactoryPrefab.Create(SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.character_asset, "enemy_stand"), GameObject.Find("StandBox"));
        packageObj.name = name + "_stand";

        Transform standAll = packageObj.transform.FindChild("All");
        if (standAll)
        {
            for (int PlNum = 0; PlNum < 4; PlNum++)
            {
                Transform standSpriteTran = standAll.FindChild("stand_0" + PlNum);
                if (standSpriteTran)
                {
                    UISprite standSprite = standSpriteTran.GetComponent<UISprite>();
                    if (standSprite)
                    {
                        // Any exception while loading the atlas ends the method with mStandObj
                        // null, so a later call runs the whole setup again.
                        UIAtlas uiAtlas; 
                        try
                        {
                            var uiAtralsAsset = SystemBase<BattleResManager>.Instance.GetLoadResource(ChrAsset, "atlas_" + ChrAsset + "_stand");
                            uiAtlas = uiAtralsAsset.GetComponent<UIAtlas>();
                        }
                        catch
                        {
                            mStandObj = null;
                            return;
                        }

                        standSprite.atlas = uiAtlas;
                        standSprite.spriteName = "stand00";
                    }
                }
            }

            mStandObj = packageObj;
            mStandObj.SetActive(false);
        }
    }

    #endregion
    #region プレイヤー回り

    /// <summary>
    /// プレイヤー位置のマーカー削除
    /// </summary>
    public void ExitChrMarker()
    {
        Debug.Log("************************ ExitChrMarker *******************************");
        // The marker effect is removed with a zero delay value.
        SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_3300_00", 0.00f);
    }

    /// <summary>
    /// プレイヤー位置のマーカー作成
    /// </summary>
    public void SetUpChrMarker()
    {
        Debug.Log("************************ SetUpChrMarker *******************************");
        // The marker state is recorded as PLAYER. UpdateChrMarker compares its own wanted state
        // against this value.
        eChrMarker eChrMarker = eChrMarker.PLAYER;
        mCurrentChrMarker = eChrMarker;

        //前に画面に出てたやつ削除
        SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_3300_00", 0.00f);

        // Any earlier marker is removed first, so calling this again replaces the marker rather
        // than stacking a second one. The new marker is scaled to 1.6 and moved 0.2 along local Z.
        mMarker = SystemBase<EffectControlSystem>.Instance.CreateEft(this.gameObject, "eff_cm_3300_00", "Infinite");
        mMarker.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
        mMarker.transform.localPosition = new Vector3(0, 0, 0.2f);
    }

    /// <summary>
    /// プレイヤー位置のマーカー更新
    /// </summary>
    public void UpdateChrMarker()
    {
        // The wanted state is NONE, or SELECT while IsSelectNavi is true. When it equals
        // mCurrentChrMarker, nothing changes.
        eChrMarker eChrMarker = eChrMarker.NONE;
        if (IsSelectNavi)
        {
            eChrMarker = eChrMarker.SELECT;
        }

        if (eChrMarker == mCurrentChrMarker)
        {
            return;
        }

        // The scale grows as the attack input time ratio falls: a ratio of 1 gives 0.9, 0.5 gives
        // 1.4 and 0 gives 1.9. mMarker must already exist from SetUpChrMarker.
        float per = 0.90f + (1f - SystemBase<BattleSystem>.Instance.getAttackInputTimePar());
        mMarker.transform.localScale = new Vector3(per, per, per);
    }

    private void SetModelDir()
    {
        // Only the Y rotation is used: +Z is rotated about the vertical axis, so a yaw of 90°
        // gives (1, 0, 0) and any pitch or roll is ignored.
        mDir = Quaternion.AngleAxis(transform.eulerAngles.y, new Vector3(0f, 1f, 0f)) * new Vector3(0f, 0f, 1.0f);
    }
    #endregion
    #region エフェクト回り
        /// <summary>
    /// 移動エフェクト作成
    /// </summary>
    public void CreateTrailEft(AnimBase.eANIMNO PlayAnim)
    {
         // When effects are turned off in the options, the method returns before the removals
         // below, so any trail already showing is left in place.
         if (SystemBase<BattleSystem>.Instance.OptionDrawEffect == false) return;

        // All three trail effects are removed first, so at most one of them is active after this
        // call.
        SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_0142_00", 0.00f);
        SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_4000_00", 0.00f);
        SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_4001_00", 0.00f);

        // DASH picks between two effects using the DASH_TO_STEP bit. Every other animation uses
        // "eff_cm_4001_00", turned 180° about Y for DAMAGE_W.
        if (PlayAnim == AnimBase.eANIMNO.DASH)
        {
            if ( Utility.tstFLAG( mEt2F, (uint)FlagDefine.et2_f.DASH_TO_STEP ) )
            {
                SystemBase<EffectControlSystem>.Instance.CreateEft(this.gameObject, "eff_cm_0142_00", "Infinite");
            }
            else
            {
                SystemBase<EffectControlSystem>.Instance.CreateEft(this.gameObject, "eff_cm_4000_00", "Infinite");
            }
        }
        else
        {
            var eft = SystemBase<EffectControlSystem>.Instance.CreateEft(this.gameObject, "eff_cm_4001_00", "Infinite");
            if(PlayAnim == AnimBase.eANIMNO.DAMAGE_W)
            {
                //後ろから来るように向きを調整
                eft.transform.Rotate(Vector3.up, 180f);
            }
        }
    }

    public GameObject GetGauge()
    {
        // Returns the mini_status gauge object, or null when the status has no gauge of that type.
        if (mStatus.gaugeObjects.ContainsKey(StatusController.GaugeType.mini_status))
        {
            return mStatus.gaugeObjects[StatusController.GaugeType.mini_status];
        }

        return null;
    }

    /// <summary>
    /// エフェクトのリクエスト
    /// </summary>
    /// <param name="TextEft">エフェクトのタイプ</param>
    public void ReqTextEft(ChrDefine.eTextEft TextEft)
    {
        // Requests keep only the highest enum value seen. A request equal to or lower than the
        // stored one is ignored, so the strongest pending text effect wins.
        if (mReqTextEft < TextEft)
        {
            mReqTextEft = TextEft;
        }
    }

    /// <summary>
    /// リクエストにあったエフェクトを作成
    /// </summary>
    public void CreateTextEft()
    {
    }

    /// <summary>
    /// 自キャラを指している矢印の表示、非表示
    /// </summary>
    /// <param name="isActive">表示か非表示のフラグ</param>
    public void SetMiniStatusArrowActive(bool isActive)
    {
        // Without a mini status gauge the call does nothing.
        GameObject gauge = GetGauge();
        if( gauge == null ) return;
        
        // ミニ体力ゲージはプレイヤーか敵かで構成が違うので, どちらでもやる.
        Transform tran = gauge.transform.FindChild( "UI_parts_HUD_gauge/chara_pos_arrow" );
        // The player path is tried first and the enemy path only when it is missing. When neither
        // exists the arrow state is left unchanged.
        if( tran == null ) tran = gauge.transform.FindChild( "UI_parts_HUD_enemy_gauge/chara_pos_arrow" );
        if( tran == null ) return;
        tran.gameObject.SetActive( isActive );
    }

    public void ClearTrailEft()
    {
        // Only these two trail effects are removed; the one CreateTrailEft uses for DASH_TO_STEP
        // is not touched here.
        SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_4000_00", 0.00f);
        SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_4001_00", 0.00f);
    }

	/// <summary>
	/// エフェクトをつくる
	/// </summary>
	/// <param name="_target">effectをつくる座標にいるキャラクター</param>
	public void CreateEffect(AppCharacter _target,ChrDefine.eAttackType _atktype,int _order = 0,int _cnt = 0,bool _subflg = true, AppCharacter _owner = null)
	{
		//弱攻撃の場合
		int k = _order;
		// act3 and act4 read the local target, while act1 and act2 read _target directly. A
		// reassignment of target before a queued act3 or act4 runs would change where they spawn.
		AppCharacter target = _target;
		// Spawns the weak hit effect on a temporary object at the target's X/Z. The object sits at
		// the effect height and is jittered up to ±1 on X and Z, then destroyed right after
		// CreateEft.
		System.Action act1 = () => {
			GameObject obj = new GameObject("obj");
			obj.layer = LayerMask.NameToLayer("Layer3D");
			Vector3 tempPos = _target.transform.position;
			tempPos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
			tempPos += new Vector3(
				BattleSystem.GetRandRange(-1.0f,1.0f),
				0f,
				BattleSystem.GetRandRange(-1.0f,1.0f)
			);
			obj.transform.position = tempPos;
			SystemBase<EffectControlSystem>.Instance.CreateEft( obj, ChrDefine.GetAttackEftName(ChrDefine.eAttackType.NONE), "Joint" );
			Destroy(obj);
		};
		// Same as act1 but with the strong hit effect name.
		System.Action act2 = () => {
			GameObject obj = new GameObject("obj");
			obj.layer = LayerMask.NameToLayer("Layer3D");
			Vector3 tempPos = _target.transform.position;
			tempPos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
			tempPos += new Vector3(
				BattleSystem.GetRandRange(-1.0f,1.0f),
				0f,
				BattleSystem.GetRandRange(-1.0f,1.0f)
			);
			obj.transform.position = tempPos;
			SystemBase<EffectControlSystem>.Instance.CreateEft( obj, ChrDefine.GetAttackStrongEftName( ChrDefine.eAttackType.NONE ), "Joint" );
			Destroy(obj);
		};
		// Plays the attack sound and attaches the hit effect to target. For eAttackType.NONE the
		// name comes from the element of _owner, or of this character when _owner is null.
		System.Action act3 = () => {
			SystemBase<AudioManager2>.Instance.ReqSE( ChrDefine.GetAttackSEName(_atktype), null );
			string strNam = string.Empty;
			if (_atktype == ChrDefine.eAttackType.NONE)
			{
				if (_owner != null)
				{
					strNam = ChrDefine.GetElementTypeEft( _owner.mElement );
				}
				else
				{
					strNam = ChrDefine.GetElementTypeEft( this.mElement );
				}
			}
			else
			{
				strNam = ChrDefine.GetAttackEftName(_atktype);
			}
			AppParticleController app = SystemBase<EffectControlSystem>.Instance.CreateEft(
                target.gameObject, strNam, "Joint");
			// The created effect is found again by name and reset to unit scale. It is then placed
			// 0.15 above the effect height with the same ±1 jitter as the other actions.
			Transform tempEft = GameObject.Find(app.name).transform;
			tempEft.localScale= Vector3.one;
			
			Vector3 tempPos = tempEft.position;
			tempPos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT + 0.15f;
			tempPos += new Vector3(
				BattleSystem.GetRandRange(-1.0f,1.0f),
				0f,
				BattleSystem.GetRandRange(-1.0f,1.0f)
			);
			tempEft.position = tempPos;
		};
		// Strong version of act3. The effect is spawned on a temporary jittered object instead of
		// being attached to the target, and the object is destroyed after CreateEft.
		System.Action act4 = () => {
			SystemBase<AudioManager2>.Instance.ReqSE( ChrDefine.GetAttackSEName(_atktype), null );
			GameObject obj = new GameObject("obj");
			obj.layer = LayerMask.NameToLayer("Layer3D");
			Vector3 tempPos = target.transform.position;
			tempPos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
			tempPos += new Vector3(
				BattleSystem.GetRandRange(-1.0f,1.0f),
				0f,
				BattleSystem.GetRandRange(-1.0f,1.0f)
			);
			
			obj.transform.position = tempPos;

			string strNam = string.Empty;
			if (_atktype == ChrDefine.eAttackType.NONE)
			{
				if (_owner != null)
				{
					strNam = ChrDefine.GetElementTypeStrongEft( _owner.mElement );
				}
				else
				{
					strNam = ChrDefine.GetElementTypeStrongEft( this.mElement );
				}
			}
			else
			{
				strNam = ChrDefine.GetAttackStrongEftName(_atktype);
			}
			SystemBase<EffectControlSystem>.Instance.CreateEft(obj, strNam, "Joint");
			Destroy(obj);
		};
		//強攻撃の場合
		if(_cnt == 999 || mFlgCritical)
		{
			//トラップ
			if(_atktype == ChrDefine.eAttackType.TRAP)
			{
				// The strong path is taken when _cnt is 999 or mFlgCritical is set. TRAP adds
				// three strong bursts at 0, 0.13 and 0.26. Every strong hit then queues act4 at
				// _order × 0.13, so order 2 runs at 0.26.
				QueboxCollection.Que.Add( new QueEntity_Default(act2) , 0.00f );
				QueboxCollection.Que.Add( new QueEntity_Default(act2) , 0.13f );
				QueboxCollection.Que.Add( new QueEntity_Default(act2) , 0.26f );
			}
			QueboxCollection.Que.Add( new QueEntity_Default(act4) , ((float)k * 0.13f) );
		}
		else
		{
			// The weak TRAP path queues act1 when _subflg is set. act3 is queued only for order 0,
			// using the Add overload without a delay.
			if(_atktype == ChrDefine.eAttackType.TRAP)
			{
				if(_subflg)
				{
					QueboxCollection.Que.Add( new QueEntity_Default(act1) , (float)_order*0.13f );
				}
				if(_order == 0)
				{
					QueboxCollection.Que.Add( new QueEntity_Default(act3) );
				}
			}
			else if(_atktype == ChrDefine.eAttackType.HEAL)
			{
				// HEAL queues act1 when _subflg is set, then continues only when _cnt is 0. The
				// heal effect is centred on this character rather than the target. The sound plays
				// only for order 0.
				if(_subflg)
				{
					QueboxCollection.Que.Add( new QueEntity_Default(act1) , (float)_order*0.13f );
				}
				if (_cnt != 0)
				{
					return;
				}
				target = this;
				if (_order == 0)
				{
					SystemBase<AudioManager2>.Instance.ReqSE( ChrDefine.GetAttackSEName(_atktype), null );
				}
				Vector3 temppos = target.transform.position;
				// Enemies get the effect one unit further along +Z. The Vector3 overload below
				// sets the final height in both cases.
				if(target.tag == "Enemys")
				{
					temppos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
					temppos += Vector3.forward;
				}
				CreateEffect(temppos,ChrDefine.GetAttackEftName(_atktype));
			}
			else
			{
				// All other weak attacks queue act3 at _order × 0.13.
				QueboxCollection.Que.Add( new QueEntity_Default(act3) , (float)k*0.13f );
			}
		}
	}

	public void CreateTeamSkillEffect(ChrDefine.eAttackType _type)
	{
		GameObject obj = new GameObject("obj");
		obj.layer = LayerMask.NameToLayer("Layer3D");
		// HEAL is placed at the board origin at effect height; any other type gets a random cell
		// centre from CreateTeamSkillEftPos.
		if(_type != ChrDefine.eAttackType.HEAL ) obj.transform.position = CreateTeamSkillEftPos(_type);
		else obj.transform.position = new Vector3(0f, SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT ,0f);
		SystemBase<AudioManager2>.Instance.ReqSE( ChrDefine.GetAttackSEName(_type), null );
		SystemBase<EffectControlSystem>.Instance.CreateEft( obj, ChrDefine.GetTeamSkillCmnEftName(_type), "Joint" );
		Destroy(obj);
	}
	private Vector3 CreateTeamSkillEftPos(ChrDefine.eAttackType _type)
	{
		// The range vector gives the board's starting corner. Width is |2x| split into
		// mBoardSplitHorizontal columns, and height is 2y split into mBoardSplitVertical rows,
		// counted downward from y.
		Vector2 gibois = ChrDefine.GetCmnTeamSkillEftRange(_type);
		List<Vector3> TeamskillPos = new List<Vector3>();
		float width  = Mathf.Abs(gibois.x * 2) / SystemBase<BattleSystem>.Instance.mBoardSplitHorizontal;//1列の幅
		float height = (gibois.y  * 2)/ SystemBase<BattleSystem>.Instance.mBoardSplitVertical;

        for (int i = 0; i < SystemBase<BattleSystem>.Instance.mBoardSplitHorizontal; ++i)
        {
            for (int j = 0; j < SystemBase<BattleSystem>.Instance.mBoardSplitVertical; ++j)
            {
                //一片のエリア座標との計算
                Rect rect = new Rect(
                    gibois.x + width * i,
                    gibois.y - height * j,
                    width,
                    -height
                );
                // Averaging the four corners gives the cell centre (x + width·(i+0.5), y −
                // height·(j+0.5)). With range (−4, 3) and splits 4 by 3, cell (0,0) has centre
                // (−3, 2), and that centre's y becomes world Z.
                float x1 = rect.xMin;
                float x2 = rect.xMin;
                float x3 = rect.xMax;
                float x4 = rect.xMax;
                float y1 = rect.yMin;
                float y2 = rect.yMax;
                float y3 = rect.yMin;
                float y4 = rect.yMax;

                float getPosx = (x1 + x2 + x3 + x4) / 4.0f;
                float getPosy = (y1 + y2 + y3 + y4) / 4.0f;
                var tempVec =new Vector3(getPosx, SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT, getPosy);

                TeamskillPos.Add(
                    tempVec
                );
            }
        }
		// One cell centre is chosen by BattleSystem.GetRandRange over the list's index range.
		return TeamskillPos[BattleSystem.GetRandRange(0,TeamskillPos.Count)];
	}

	/// <summary>
	/// The Y of _pos is always replaced by the effect height, so only X and Z of the argument
	/// matter. The offsets are passed through to CreateEft.
	/// </summary>
	public void CreateEffect(Vector3 _pos,string _eftname,string _opt = "Joint",Vector3 _ofspos = default(Vector3),Vector3 _ofsrot = default(Vector3))
	{
		GameObject obj = new GameObject("obj");
		obj.layer = LayerMask.NameToLayer("Layer3D");
		//位置調整
		_pos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
		obj.transform.position = _pos;
		SystemBase<EffectControlSystem>.Instance.CreateEft( obj, _eftname, _opt, _ofspos, _ofsrot );
		Destroy(obj);
	}

	/// <summary>
	/// The temporary object is placed now, so the effect appears where _owner stood at call time
	/// even if it moves before the delay elapses. Enemies are shifted one unit along +Z.
	/// </summary>
	public void CreateEffectOne(AppCharacter _owner,string _eftname,float _delay = 0f)
	{
		GameObject obj = new GameObject("obj");
		obj.layer = LayerMask.NameToLayer("Layer3D");
		//位置調整
		Vector3 temppos = _owner.transform.position;
		temppos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
		if(_owner.tag == "Enemys"){temppos += Vector3.forward;}
		obj.transform.position = temppos;
		// Creating the effect and destroying the object both happen in the queued action, so the
		// object exists until the delay has passed.
		System.Action a = () => {
			SystemBase<EffectControlSystem>.Instance.CreateEft( obj, _eftname, "Joint2");
			Destroy(obj);
		};
		QueboxCollection.Que.Add( new QueEntity_Default(a) , _delay );
	}

	/// <summary>
	/// Position-based form of the method above; the given Y is replaced by the effect height.
	/// </summary>
	public void CreateEffectOne(Vector3 _pos,string _eftname,float _delay = 0f,string _atktype = "null" )
	{
		GameObject obj = new GameObject("obj");
		obj.layer = LayerMask.NameToLayer("Layer3D");
		//位置調整
		Vector3 temppos = _pos;
		temppos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
		obj.transform.position = temppos;
		System.Action a = () => {
			SystemBase<EffectControlSystem>.Instance.CreateEft( obj, _eftname, "Joint2");
			Destroy(obj);
		};
		QueboxCollection.Que.Add( new QueEntity_Default(a) , _delay );
	}

	public void CreateEffectFollow(AppCharacter _owner,string _eftname)
	{
		// The offset is local to the owner because the effect is attached to it with "Infinite".
		// Enemies get one extra unit along +Z.
		Vector3 temppos = new Vector3(0f,SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT,0f);
		if(_owner.tag == "Enemys"){temppos += Vector3.forward;}
		SystemBase<EffectControlSystem>.Instance.CreateEft( _owner.gameObject, _eftname, "Infinite",temppos,Vector3.zero);
	}

	public void ChangeOwnColor(Color _c)
	{
		// Players tint the "medal_00" child, enemies tint mNowAnimObj, and other tags get no
		// flash. The tween lasts 0.06 and then calls ReturnOwnColor on this object.
		if(this.tag == "Players")
		{
			Transform temp = this.transform.FindChild( "medal_00" );
			if(temp)
			{
				iTween.ColorTo(
					temp.gameObject,
					iTween.Hash(
						"r" , _c.r ,
						"g" , _c.g ,
						"b" , _c.b ,
						"a" , _c.a ,
						"time" , 0.06f,
						"oncomplete" , "ReturnOwnColor",
						"oncompletetarget" , this.gameObject
					)
				);
			}
		}
		if(this.tag == "Enemys")
		{
			iTween.ColorTo(
				mNowAnimObj,
				iTween.Hash(
					"r" , _c.r,
					"g" , _c.g,
					"b" , _c.b,
					"a" , _c.a,
					"time" , 0.06f,
					"oncomplete" , "ReturnOwnColor",
					"oncompletetarget" , this.gameObject
				)
			);
		}
	}

	public void ReturnOwnColor()
	{
		// Restores white over 0.06 for players and over 0.4 for enemies.
		if(this.tag == "Players")
		{
			Transform temp = this.transform.FindChild( "medal_00" );
			if(temp)
			{
				iTween.ColorTo(temp.gameObject,iTween.Hash("r",1f,"g",1f,"b",1f,"a",1f,"time",0.06f));
			}
		}
		if(this.tag == "Enemys")
		{
			iTween.ColorTo(mNowAnimObj,iTween.Hash("r",1f,"g",1f,"b",1f,"a",1f,"time",0.4f));
		}
	}
	#endregion
	#region 攻撃回り

	/// <summary>
	/// 攻撃対象をプレイヤーにする
	/// </summary>
	private void TargetingPlayer()
	{
		// Only enemies pick a target; for any other tag this returns without calling AIProc.
		if (this.tag != "Enemys") return;

		// 攻撃対象を決定し,EnArgにセットする処理
		AIProc();
	}

    /// <summary>
    /// 攻撃力変更時の更新
    /// </summary>
    public void PowerLabelOverWrite(int _value)
    {
        // Only players update the label, and mPowerLabel must carry a UILabel.
        if (this.tag == "Players") mPowerLabel.GetComponent<UILabel>().text = _value.ToString();
    }

    /// <summary>
    /// Paired with ReturnPlayerStatusPosition. This method moves the status base to (0, −125) and,
    /// when buffs exist, the sibling "status" to (120, 90).
    /// </summary>
    public void ChangePlayerStatusPosition()
    {
        if (this.tag != "Players") return;

        if (mStatusBaseObj)
        {
            mStatusBaseObj.transform.localPosition = new Vector3(0f, -125f, 0f);
        }
        if (mBufStatusList.Count > 0)
        {
            Transform temp = mStatusBaseObj.transform.parent.FindChild("status");
            if (temp)
            {
                temp.localPosition = new Vector3(120f, 90f, 0f);
            }
        }
    }

    /// <summary>
    /// Restores the positions ChangePlayerStatusPosition replaced: (0, −90) for the base and (90,
    /// 70) for the sibling.
    /// </summary>
    public void ReturnPlayerStatusPosition()
    {
        if (this.tag != "Players") return;

        if (mStatusBaseObj)
        {
            mStatusBaseObj.transform.localPosition = new Vector3(0f, -90f, 0f);
        }
        if (mBufStatusList.Count > 0)
        {
            Transform temp = mStatusBaseObj.transform.parent.FindChild("status");
            if (temp)
            {
                temp.localPosition = new Vector3(90f, 70f, 0f);
            }
        }
    }

	/// <summary>
	/// The bonus is a percentage of mAttackOrigin, not of the current value, and it stacks on each
	/// call. With origin 200 and rate 15, each call adds 30, and mAttackBefore keeps the value from
	/// just before the call.
	/// </summary>
	public void CalcAtkUp(float _rate)
	{
		mAttackBefore = mAttack;
		float fUPSkillInfluence = 0f;
		fUPSkillInfluence += mAttackOrigin * _rate * 0.01f;
		mAttack += fUPSkillInfluence;
	}
	#endregion
	#region ダメージ、ダメージ数値回り
	/// <summary>
	/// ダメージ数値を表示するやつをキャラクターと同じ座標に持っていく
	/// </summary>
	public void FollowDmgLabel()
	{
		// Without a damage label object there is nothing to move.
		if(!mDmgLabelObj)
		{
			return;
		}
		Vector3 worldpos = this.transform.position;
		float scaleX = this.transform.localScale.x;
		// The centre offset is scaled by the X scale on both axes, and mCenterPos.y moves Z. The
		// extra 2 on Z lifts the label above the character on the upper camera.
		worldpos.x += this.mCenterPos.x * scaleX;
		worldpos.z += this.mCenterPos.y * scaleX;
		worldpos.z += 2f; 

		// The point is projected with the UP battle camera, then turned into screen pixels of the
		// UI camera.
		Vector3 viewportpos = SystemBase<BattleCameraSystem>.Instance.GetCamera(BattleCameraSystem.eBCamera.UP).WorldToViewportPoint( worldpos );
		//座標系変移
		viewportpos = GameObject.Find("QuestMainMenu/UILayer/Camera").GetComponent<Camera>().ViewportToScreenPoint(viewportpos);

		//座標系を変更
		viewportpos.x = (viewportpos.x - (Screen.width  * 0.5f)) * (1280f/Screen.height);
		// Pixels are centred on the screen and scaled to a 1280-unit height. On a 1920×1080
		// screen, (1500, 540) becomes (640, 0).
		viewportpos.y = (viewportpos.y - (Screen.height * 0.5f)) * (1280f/Screen.height);

		mDmgLabelObj.transform.localPosition = viewportpos;
	}
	#endregion
	#region キャラクター同士の衝突時の処理

    private void HitEntry() { }

	/// <summary>
	/// [プレイヤー] -> [エネミー]への当たり判定の際処理
	/// </summary>
	public void PlayerHitToCharacter(AppCharacter chr)
	{
		//エネミー
		if(chr.gameObject.tag == "Enemys")
		{
			//この速度ベクトルを反転すると、吹き飛ばす方向に
			Vector3 leanVec;
			// The horizontal vector runs from this character to the enemy. The enemy is pushed
			// along it by DeltaTime × 2, so at a distance of 3 and a frame time of 0.016 it moves
			// 0.096, then ClampPos keeps it on the board.
			leanVec = new Vector3();
			leanVec.x = chr.transform.position.x - this.transform.position.x;
			leanVec.y = 0;
			leanVec.z = chr.transform.position.z - this.transform.position.z;
					
			// The length check skips the push when both stand at the same spot, where no direction
			// exists.
			if(leanVec.magnitude > 0.0001f)
			{
				Vector3 pos = chr.transform.position;
				pos.x += leanVec.x * this.DeltaTime * 2;
				pos.z += leanVec.z * this.DeltaTime * 2;
				pos = BattleSystem.ClampPos(pos);
				chr.transform.position = pos;
			}
		}
		//自機
		else
		{
			//動いてるキャラ
			AppCharacter atkChr;
			//飛ばされるキャラ
			AppCharacter missChr;

			//相手のスピードが上回っていたら相手がアタッカー
			if(mSpeed < chr.mSpeed)
			{
				// The faster character is treated as the attacker; on equal speed this character
				// is the attacker.
				atkChr = chr;
				missChr = this;
			}
			else
			{
				missChr = chr;
				atkChr = this;
			}

			//ぶつかった後のスピード
			atkChr.CalcSpeed(missChr);

			// Speed is recalculated before the push direction is computed. A near-zero direction
			// leaves the directions unchanged.
			Vector3 dir = CalcPushDir(missChr,atkChr.transform.position);
			if(dir.magnitude > 0.0001f)
			{
				//方向修正
				missChr.SetDir(dir);
				//ぶつかったら跳ね返るモードかつぶつけるキャラのスピードが20以下なら跳ね返る
				if(Utility.tstFLAG(atkChr.mChrF,(uint)Define.cf_e.REFLECTION) && atkChr.mSpeed <= 20f)
				{
					// The attacker's new speed is taken from this character's mSpeed times
					// mReflectionCofficient. It then reverses along the push direction.
					atkChr.SetSpeed(this.mSpeed * mReflectionCofficient);
					atkChr.SetDir(-dir);
				}
			}

			// Reflection spreads down a chain: the attacker drops its IMPULSE and REPUSH bits and
			// the pushed character gains REFLECTION.
			if(Utility.tstFLAG(atkChr.mChrF,(uint)Define.cf_e.REFLECTION))
			{
				//フラグ設定
				Utility.clrFLAG(ref atkChr.mNotF,(uint)( Define.ncf_e.IMPULSE
														|Define.ncf_e.REPUSH)
												);
				Utility.orFLAG(ref missChr.mChrF,(uint)Define.cf_e.REFLECTION);
			}
		}
	}

	/// <summary>
	/// [プレイヤー]ーー>[味方エリア可視化]
	/// </summary>
	/// <param name="chr">プレイヤーキャラの主体、象に当たった時の味方エリアのキャラ情報</param>
	public void HitToSupport( RaycastHit hit, AppCharacter chr  )
	{
	}

	/// <summary>
	/// [プレイヤー]ーー>[プレイヤー]への当たり判定の際処理
	/// </summary>
	/// <param name="chr">プレイヤーアタック対象になっているキャラクター</param>
	public void PlayerHitToPlayer(AppCharacter chr)
	{
		Debug.Log("Player -> Player Hit----------------------------------------------");
		// The pending target requests are handed to chr and then this character's list is cleared,
		// so a later hit does not pass them again.
		chr.ReqTargetInfo(mReqTargetInfo);
		this.mReqTargetInfo.Clear();
	}

	/// <summary>
	/// [エネミー]ーー>[プレイヤー]への当たり判定の際処理
	/// </summary>
	/// <param name="chr">エネミーアタック対象になっているキャラクター</param>
	public void EnemyHitToPlayer(AppCharacter chr)
	{
		// Same handoff as PlayerHitToPlayer, without the log line.
		chr.ReqTargetInfo(mReqTargetInfo);
		this.mReqTargetInfo.Clear();
	}

	public void GetPlayerAtkDamage(AppCharacter atkChr, bool isTakeOver = false)
	{
	}

	public void GetTakeoverDamage(AppCharacter atkChr)
	{
		// The carried attack is scaled by the current combo rate minus defence. With 100, rate 1.5
		// and defence 30 it gives 120, and a defence above the scaled value gives a negative
		// result.
		float getatk = atkChr.mTakeoverAtk * SystemBase<BattleSystem>.Instance.GetNowComboRate() - this.mDefence;
		
		// The attacker's carried value is reset to zero, so it is passed on only once.
		this.mTakeoverAtk = getatk;
		atkChr.mTakeoverAtk = 0f;
	}

	/// <summary>
	/// [プレイヤー]にダメージを与える関数
	/// </summary>
	public void AddDamagePlayer(AppCharacter enemy = null,float _dmg = 0)
	{
		// Nothing happens with no enemy and a non-positive _dmg. When an enemy is given, its
		// mAttack is used and _dmg is ignored.
		if (enemy == null && _dmg <= 0) return;

		if(mStatus)
		{
			float dmg;
			if(enemy)
			{
				dmg = enemy.mAttack;
			}
			else
			{
				dmg = _dmg;
			}
			// The cut is a fraction of the damage; 200 damage with a cut of 0.25 becomes 150 and
			// shows the reduction icon.
			float fdmgcut = SystemBase<BattleSystem>.Instance.getPlayerDamageCutParam();
			if( fdmgcut > 0.0f )
			{
				dmg -= ( dmg * fdmgcut );
				CreateEffectOne(this,"eff_cm_0008_00",0.0f);						// 軽減時のアイコン
			}


			/**
             * @brief スキル判定処理
             * @brief プレイヤーがダメージを受ける場合スキルが発動され、その効果を
             * @brief いずれかのパラメーターの値に適用させる処理
             */
			System.Action<ChrDefine.ePassiveSkill,float,float> ProcSkill = (ChrDefine.ePassiveSkill Skill,float SkillValue01,float SkillValue02) => {
				
				/**
                 * @brief 体力の今の割合
                 */
				float CurrentHPRate;
				
				/**
                 * @brief ダメージ
                 */
				int calcDamage;
				
				switch(Skill)
				{
				
				
				case ChrDefine.ePassiveSkill.NO_INSTANT_DEATH:
					{
				
						/**
                         * @brief 現在の体力の割合を保存
                         */
						CurrentHPRate = SystemBase<BattleSystem>.Instance.mPlayerHitPoint / SystemBase<BattleSystem>.Instance.mPlayerHitPointMax;
				
						/**
                         * @brief 体力の割合がスキルの発動する値(%)以上なら
                         */
						if( CurrentHPRate + 0.0001f >= SkillValue01 * 0.01f )
						{
				
							/**
                             * @brief プレイヤーのHPーダメージの値を保存
                             */
							calcDamage = (int)SystemBase<BattleSystem>.Instance.mPlayerHitPoint - (int)dmg;
				
							/**
                             * @brief HPが0以下になる場合はダメージを減らしてHPを1残す
                             */
							if(calcDamage <= 0)
							{
								dmg += calcDamage - 1;
							}
						}
					}
					break;
				}
				
			};
			
			
			// Leader and friend skills are applied in turn to the same dmg, so the friend skill
			// sees any reduction from the leader skill. With HP 500 of 1000, a 50 threshold and
			// 800 damage, dmg becomes 499 and HP is left at 1.
			ProcSkill(SystemBase<BattleSystem>.Instance.LeaderSkill,SystemBase<BattleSystem>.Instance.LeaderSkillValue01,SystemBase<BattleSystem>.Instance.LeaderSkillValue02);
			ProcSkill(SystemBase<BattleSystem>.Instance.FriendSkill,SystemBase<BattleSystem>.Instance.FriendSkillValue01,SystemBase<BattleSystem>.Instance.FriendSkillValue02);
			
			
			//バッドコンディションの発生
			if( enemy && enemy.mBadConditionAtkType != ChrDefine.eCondition.NONE  &&  SystemBase<BattleSystem>.Instance.SkillInvocationDecision(enemy.mEnemyAttackParamF0))
			{
				// A bad condition is requested only when the enemy carries one and the invocation
				// check on mEnemyAttackParamF0 passes.
				ReqChangeCondition(enemy.mBadConditionAtkType,2,5.0f);
			}
			// Damage is truncated to an integer before subtracting, and hit points are clamped at
			// zero. The received total and the damage view use the same truncated value.
			SystemBase<BattleSystem>.Instance.mPlayerHitPoint -= (int)dmg;
			if( SystemBase<BattleSystem>.Instance.mPlayerHitPoint <= 0.0f )
			{
				SystemBase<BattleSystem>.Instance.mPlayerHitPoint = 0.0f;
			}
			mStatus.ViewPlayerDamage((int)dmg, this.gameObject);
			SystemBase<BattleSystem>.Instance.TotalRecevDmg += (int)dmg;
			SystemBase<BattleCameraSystem>.Instance.ShakeSelectCamera( CameraShake.eShakeType.NORMAL_HIT , BattleCameraSystem.eBCamera.UP , 0f );
		}
	}
	#endregion
	#region ダメージ計算関係
	/// <summary>
	/// AttackChrList is checked in consecutive groups of three (0–2, 3–5, …), and a trailing
	/// partial group is never examined. It returns true when every argument appears somewhere in
	/// one group, in any order. With [A,B,C,D,E], (C,A,B) matches group 0, while (D,E,A) finds no
	/// group and returns false.
	/// </summary>
	public bool chkMakedTriangle(AppCharacter atkChr0 = null,AppCharacter atkChr1 = null,AppCharacter atkChr2 = null)
	{
		AppCharacter[] charbox = new AppCharacter[3]{
			atkChr0,
			atkChr1,
			atkChr2
		};
		if(AttackChrList.Count > 2)
		{
			//トライアングル分だけ確認
			//[ATTENTION 3人連続組も巻き込んでくる可能性]
			for(int i=0;i+2<AttackChrList.Count;i+=3)
			{
				int[] matchbox = new int[3];
				matchbox[ 0 ] = 0;
				matchbox[ 1 ] = 0;
				matchbox[ 2 ] = 0;
				
				for(int j=0;j<3;j++)
				{
					for(int k=0;k<3;k++)
					{
						if(charbox[k] == AttackChrList[i+j])
						{
							matchbox[k] = 1;
						}
					}
				}
				if(matchbox[ 0 ] == 1 && matchbox[ 1 ] == 1 && matchbox[ 2 ] == 1)
				{
					return true;
				}
			}
		}
		return false;
	}

	public void AddDamageEnemy( AppCharacter atkChr0 = null, AppCharacter atkChr1 = null, AppCharacter atkChr2 = null, bool isSkill = false )
	{
	}
	#endregion
}
