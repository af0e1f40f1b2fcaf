/*
 * Animation states that derive from AnimBase, for an enemy's death, a player's death, and an
 * enemy's fan attack and line attack. Each class returns its eANIMNO id. Its Init prepares the
 * owner once: it sets flag bits, stops movement, faces the target and shows the matching "anim"
 * child. Its Exec then moves AnimStep forward through NextStep each frame. The attack states also
 * start coroutines that spawn particle effects and poll each frame until those effects can be
 * found by name. The coroutines then move or scale parts of the effects, gather hit characters,
 * call BattleSystem's hit methods, and keep Owner.mFlgEnemyAtk true while they run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy death state: shows the owner's "down" pose for its current facing, resets the animator to
/// its default state, then steps START, DOWN and END, with DOWN held for about half a second.
/// </summary>
public class AnimDEAD : AnimBase
{
    /// <summary>
    /// Exec casts AnimStep to these values, so the declared order (0, 1, 2) is the step order.
    /// </summary>
    private enum STEP
    {
        START,      //	開始.
        DOWN,		//	倒れる.
        END,	    //	終了.
    }

    public override eANIMNO getAnimNo()
    {
        return eANIMNO.DEAD;
    }


    public override void Init()
    {
        base.Init();
        Owner.HandL(1);
        // The same constant is set in AnimDEAD_PLAYER.Init.
        Utility.setFLAG(ref Owner.mAnmF, 131073u);   // ダメージなし
        // When AllReflectMode is on, the owner is not stopped and keeps its current movement while
        // dying.
        if (SystemBase<BattleSystem>.Instance.AllReflectMode == false)
        {
            Owner.MoveStop();
        }

        {

            // 下を向く
            string strAnimDir;
            strAnimDir = Owner.mAnimDir;
            Transform searchTr;
            // The path is built from the facing prefix; for example, "r_" gives "anim/r_down". If
            // no such child exists, the current animation object stays visible.
            searchTr = transform.Find("anim/" + strAnimDir + "down");
            if (searchTr)
            {
                // The old object is hidden before the new one is shown so that only one pose child
                // is active, and mNowAnimObj is updated so the next pose switch hides this one.
                Owner.mNowAnimObj.SetActive(false);
                searchTr.gameObject.SetActive(true);
                Owner.mNowAnimObj = searchTr.gameObject;
            }


            // The Animator on the "anim" child is sent to the default state by its full "Base
            // Layer." path, whichever pose child is now active.
            GameObject animMaster = transform.FindChild("anim").GetComponent<Animator>().gameObject;
            animMaster.GetComponent<Animator>().Play("Base Layer.enemy_action_default");
        }
    }


    public override void Exec()
    {
        base.Exec();
        switch ((STEP)AnimStep)
        {
            case STEP.START:               //	初期設定.
                // START does no work and moves on to DOWN on the first Exec.
                NextStep((int)STEP.START + 1);
                break;
            case STEP.DOWN:				//	倒れる.
                // DOWN lasts until AnimTime passes 0.5, then moves to END.
                if (AnimTime > 0.5f)
                {
                    NextStep((int)STEP.DOWN + 1);
                }
                break;
            case STEP.END:
                // END passes 3, which no case here handles, so later Exec calls run only
                // base.Exec.
                NextStep((int)STEP.END + 1);
                break;
        }
    }
}

/*
    PCの標準死亡アニメーション

    引数	なし
    戻り値	なし
*/
public class AnimDEAD_PLAYER : AnimBase
{
    private enum STEP
    {
        START,
        DOWN,
        END,
    }

    public override eANIMNO getAnimNo()
    {
        return eANIMNO.DEAD_PLAYER;
    }


    /// <summary>
    /// Player death keeps only the flag setup; it does not stop movement or swap pose objects,
    /// because its motion comes from the legacy Animation clips played in Exec.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Owner.HandL(1);
        Utility.setFLAG(ref Owner.mAnmF , 131073u);   // ダメージなし
    }


    /// <summary>
    /// START plays "Damage" and DOWN plays "Damage_End". Each step moves on once AnimStepTime is
    /// longer than its clip; for example, a 0.8 s clip ends the step after 0.8 s in it. END stays
    /// idle.
    /// </summary>
    public override void Exec()
    {
        base.Exec();
        switch ((STEP)AnimStep) {
        case STEP.START:
            // With no Animation component the state never leaves START.
            if (animation != null) {
                MotionPlay( "Damage" ,0.0f, 1.0f);
                if( animation["Damage"].length < AnimStepTime) {
                    NextStep( (int)STEP.START +1 ) ;
                }
            }
            break;
        case STEP.DOWN: 
            // Unlike START, DOWN does not check for a null Animation component.
            MotionPlay( "Damage_End" ,0.0f, 1.0f);
            if( animation["Damage_End"].length < AnimStepTime) {
                NextStep( (int)STEP.DOWN +1 ) ;
            }                
            break;
        case STEP.END:
            break;
        }
    }
}



/*
    標準的な敵の攻撃アニメーション:扇
*/
public class AnimENEMY_ATTACKFAN : AnimBase
{
    private enum STEP
    {
        START,      //	初期設定
        LOOP,      //	無限ループ
    }

    public override eANIMNO getAnimNo()
    {
        return eANIMNO.ENEMY_ATTACKFAN;
    }


    /// <summary>
    /// Fan attack setup: sets the flags, stops movement unless AllReflectMode is on, installs the
    /// attack delegate for mEnemyAttackType, faces the target, shows the attack pose, grows and
    /// lifts the owner, and for MAN starts the effect coroutine.
    /// </summary>
    public override void Init()
    {
        // 喰らい判定なし
        Utility.setFLAG(ref Owner.mAnmF, 2049u);
        if (SystemBase<BattleSystem>.Instance.AllReflectMode == false)
        {
            Owner.MoveStop();
        }
        // The delegate is chosen by the owner's stored attack type, not by this state.
        Owner.SetAttackDelegate(Owner.mEnemyAttackType);

        {
            Vector3 direction;
            // Direction is flattened to the XZ plane before it is normalized, so height
            // differences do not tilt the facing. A target at the same XZ point gives a zero
            // vector, which Unity's Normalize leaves at zero.
            direction = Owner.EnemyTarget.transform.position - transform.position;
            direction.y = 0f;
            direction.Normalize();
            // Negative x selects the "r_" prefix and zero or positive x selects "l_". This prefix
            // also feeds the anim path below and later reads of mAnimDir.
            Owner.SetDir(direction);

            // 左か右か判定しなくてはいけない
            if (direction.x < 0)
            {
                // 右
                Owner.mAnimDir = "r_";
            }
            else
            {
                // 左
                Owner.mAnimDir = "l_";
            }

            // 存在するかどうかが怪しい
            string temp = string.Empty;
            // Every case, the default included, gives "attack_a", so the path is always
            // "anim/<prefix>attack_a".
            switch (Owner.mEmCtg)
            {
                case ChrDefine.eEnemyCategory.MAN:
                    temp = "attack_a";
                    break;
                case ChrDefine.eEnemyCategory.HUMAN:
					temp = "attack_a";
                    break;
                case ChrDefine.eEnemyCategory.MONSTER:
					temp = "attack_a";
                    break;
                default:
                    temp = "attack_a";
                    break;
            }
            Transform animTransform;
            animTransform = transform.FindChild("anim/" + Owner.mAnimDir + temp);
            // A missing attack child leaves the previous pose shown.
            if (animTransform)
            {
                Owner.mNowAnimObj.SetActive(false);
                animTransform.gameObject.SetActive(true);
                Owner.mNowAnimObj = animTransform.gameObject;
            }

            // ちょっと大きくするアニメーションを追加
            Vector3 next;
            // The target scale adds 1 to x and z only; for example, an mScale of (2,2,2) tweens to
            // (3,2,3) over 0.4 s with an elastic ease-out.
            next = Owner.mScale + new Vector3(1.0f, 0.0f, 1.0f);
            iTween.ScaleTo(Owner.gameObject, iTween.Hash("x", next.x, "y", next.y, "z", next.z, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
            // 攻撃時チョットだけ上に移動
            Owner.transform.position += new Vector3(0.0f, 1.0f, 0.0f);

            // Only MAN starts an effect coroutine. HUMAN, MONSTER and the default case get the
            // pose, scale and lift but no hit call from this state.
            switch (Owner.mEmCtg)
            {
                case ChrDefine.eEnemyCategory.MAN:
                    StartCoroutine( CreateFanEftKoro() );
                    break;
                case ChrDefine.eEnemyCategory.HUMAN:
                    break;
                case ChrDefine.eEnemyCategory.MONSTER:
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// START moves straight to LOOP, and LOOP does nothing, so this state has no exit of its own
    /// here.
    /// </summary>
    public override void Exec()
    {
        base.Exec();
        switch ((STEP)AnimStep)
        {
            case STEP.START:               //	初期設定.
                NextStep((int)STEP.START + 1);
                break;
            case STEP.LOOP:				//	無限ループ.
                break;
        }
    }

    /// <summary>
    /// MAN fan attack: spawns one effect aimed at the target, moves it to the owner's centre at the
    /// fixed effect height, waits about 0.4 s, and then applies the fan hit to the target.
    /// </summary>
    private IEnumerator	CreateFanEftKoro()
    {
        // The flag stays true from the effect spawn until the hit has been applied.
        Owner.mFlgEnemyAtk = true;
        Vector3 pos;
        pos = Owner.transform.position;
        float scale;
        scale = Owner.transform.localScale.x;
        // mCenterPos is a 2D offset scaled by localScale.x; its y part is applied to world z, and
        // height is then fixed to EFT_CREATE_HEIGHT.
        pos.x += Owner.mCenterPos.x * scale;
        pos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
        pos.z += Owner.mCenterPos.y * scale;
        Vector3 vec;
        vec = Owner.EnemyTarget.transform.position - pos;
        vec.y = 0.0f;
        vec.Normalize();
        float ang;
        // Vector3.Angle returns an unsigned 0 to 180 degrees from -X. Negating it when z < 0 gives
        // a signed yaw; for example, a target straight along +Z gives 90 and one along -Z gives
        // -90.
        ang = Vector3.Angle(Vector3.left, vec);
        if (vec.z < 0.0f)
        {
            ang = -ang;
        }
        Vector3 rot = new Vector3(0.0f, ang, 0.0f);
        AppParticleController lazer = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0105_00", "Joint" , Vector3.zero , rot);
        Transform parent = null;

        // The effect's object is looked up by name each frame until it exists. The loop always
        // yields at least once, even when the first lookup succeeds.
        while (parent == false)
        {
            parent = GameObject.Find(lazer.name).transform;
            yield return new WaitForEndOfFrame();
        }
        parent.transform.position = pos;
        float time;
        time = 0.0f;
        // Time is summed from deltaTime, so the wait is at least 0.4 s whatever the frame rate.
        while (time < 0.4f)
        {
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        SystemBase<BattleSystem>.Instance.HitFanAttack(Owner, Owner.EnemyTarget);
        Owner.mFlgEnemyAtk = false;
        yield break;
    }

    /// <summary>
    /// Human fan variant: waits 0.4 s, shows a muzzle effect one scale unit to the facing side,
    /// then a bullet effect aimed from the centre, waits 0.2 s more, and applies the fan hit.
    /// </summary>
    private IEnumerator	CreateFanEftHuman()
    {
        Owner.mFlgEnemyAtk = true;
        float time;
        time = 0.0f;
        while (time < 0.4)
        {
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Vector3 pos;
        pos = Owner.transform.position;
        float scale;
        scale = Owner.transform.localScale.x;
        pos.x += Owner.mCenterPos.x * scale;
        pos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
        pos.z += Owner.mCenterPos.y * scale;
        Vector3 nextpos;
        if (Owner.mAnimDir == "r_")
        {
            // "r_" puts the muzzle on -X and any other prefix puts it on +X; for example, a scale
            // of 2 with "r_" gives pos + (-2,0,0).
            nextpos = pos + Vector3.left * scale;
        }
        else
        {
            nextpos = pos + Vector3.right * scale;
        }

        // 口元のマズルフラッシュ
        Vector3 offset;
        // The offset is just that side vector; it is passed to CreateEft and the effect is then
        // placed at nextpos.
        offset = nextpos - pos;
        AppParticleController	muzzle;
        muzzle = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0126_00", "Joint", offset, Vector3.zero);
        Transform parent = null;
        while (parent == false)
        {
            parent = GameObject.Find(muzzle.name).transform;
            yield return new WaitForEndOfFrame();
        }
        // After lookup, the effect root's scale is reset to one so it does not take on the owner's
        // enlarged scale.
        parent.localScale = Vector3.one;
        parent.transform.position = nextpos;

        // 射出
        Vector3 vec;
        // The aim is measured from the centre point, not from the muzzle position.
        vec = Owner.EnemyTarget.transform.position - pos;
        vec.y = 0.0f;
        vec.Normalize();
        float ang;
        ang = Vector3.Angle(Vector3.left, vec);
        if (vec.z < 0.0f)
        {
            ang = -ang;
        }
        Vector3 rot = new Vector3(0.0f, ang, 0.0f);
        AppParticleController	bullet;
        bullet = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0120_00", "Joint", Vector3.zero, rot);
        parent = null;
        while (parent == false)
        {
            parent = GameObject.Find(bullet.name).transform;
            yield return new WaitForEndOfFrame();
        }
        parent.localScale = Vector3.one;
        parent.transform.position = pos;
        time = 0.0f;
        while (time < 0.2f)
        {
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        SystemBase<BattleSystem>.Instance.HitFanAttack(Owner, Owner.EnemyTarget);
        Owner.mFlgEnemyAtk = false;
        yield break;
    }
}

/*
    標準的な敵の攻撃アニメーション
*/
public class AnimENEMY_ATTACKLINE : AnimBase
{
    private enum STEP
    {
        START,      //	初期設定.
        LOOP,       //	無限ループ.
    }

    public override eANIMNO getAnimNo()
    {
        return eANIMNO.ENEMY_ATTACKLINE;
    }

    /// <summary>
    /// Line attack setup matches the fan attack, but it calls base.Init, uses the "attack_b" pose,
    /// lifts the owner by 2 units, and picks one of three coroutines by category.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // 喰らい判定なし
        Utility.setFLAG(ref Owner.mAnmF, 2049u);
        if (SystemBase<BattleSystem>.Instance.AllReflectMode == false)
        {
            Owner.MoveStop();
        }
        Owner.SetAttackDelegate(Owner.mEnemyAttackType);

        {
            Vector3 direction;
            direction = Owner.EnemyTarget.transform.position - transform.position;
            direction.y = 0f;
            direction.Normalize();
            Owner.SetDir(direction);

            // 左か右か判定しなくてはいけない
            if (direction.x < 0)
            {
                // 右
                Owner.mAnimDir = "r_";
            }
            else
            {
                // 左
                Owner.mAnimDir = "l_";
            }


            // 存在するかどうかがあやしい
            Transform animTransform;
            animTransform = transform.FindChild("anim/" + Owner.mAnimDir + "attack_b");
            if (animTransform)
            {
                Owner.mNowAnimObj.SetActive(false);
                animTransform.gameObject.SetActive(true);
                Owner.mNowAnimObj = animTransform.gameObject;
            }

            // ちょっと大きくするアニメーションを追加
            Vector3 next;
            next = Owner.mScale + new Vector3(1.0f, 0.0f, 1.0f);
            iTween.ScaleTo(Owner.gameObject, iTween.Hash("x", next.x, "y", next.y, "z", next.z, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
            // 攻撃時チョットだけ上に移動
            Owner.transform.position += new Vector3(0.0f, 2.0f, 0.0f);

            // MAN uses the Koro beam, HUMAN uses the bullet spread, the MONSTER and MON_*
            // categories use the Monster beam, and other categories start none.
            switch (Owner.mEmCtg)
            {
                case ChrDefine.eEnemyCategory.MAN:
                    StartCoroutine(CreateLineEftKoro());
                    break;
                case ChrDefine.eEnemyCategory.HUMAN:
                    StartCoroutine(CreateLineEftHuman());
                    break;
                case ChrDefine.eEnemyCategory.MONSTER:
                case ChrDefine.eEnemyCategory.MON_JAP:
                case ChrDefine.eEnemyCategory.MON_MAT:
                case ChrDefine.eEnemyCategory.MON_SCI:
                case ChrDefine.eEnemyCategory.MON_SOC:
                case ChrDefine.eEnemyCategory.MON_ENG:
                    StartCoroutine(CreateLineEftMonster());
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// As in the fan attack, LOOP never advances.
    /// </summary>
    public override void Exec()
    {
        base.Exec();
        switch ((STEP)AnimStep)
        {
            case STEP.START:               //	初期設定.
                NextStep((int)STEP.START + 1);
                break;
            case STEP.LOOP:				//	無限ループ.
                break;
        }
    }

    /// <summary>
    /// MAN line attack: shows a muzzle effect, then after 0.4 s a beam effect. Its target child
    /// sweeps outward for 10 frames while it gathers players in range, then the beam shrinks along
    /// z over up to 30 frames and is removed.
    /// </summary>
    private IEnumerator CreateLineEftKoro()
    {
        Owner.mFlgEnemyAtk = true;
        Vector3 pos;
        pos = Owner.transform.position;
        float scale;
        scale = Owner.transform.localScale.x;
        pos.x += Owner.mCenterPos.x * scale;
        // Unlike the fan version, the height here keeps the owner's position y.
        pos.z += Owner.mCenterPos.y * scale;
        Vector3 vec;
        vec = Owner.EnemyTarget.transform.position - pos;
        vec.y = 0.0f;
        vec.Normalize();
        float ang;
        ang = Vector3.Angle(Vector3.left, vec);
        if (vec.z < 0.0f)
        {
            ang = -ang;
        }
        Vector3 rot = new Vector3(0.0f, ang, 0.0f);
        int param;
        param = Owner.mEnemyAttackParamI0;
        // Values outside 0 to 2 fall back to 0, and the value picks the effect suffix; for
        // example, 1 gives "eff_cm_0103_01".
        if (param > 2 || param < 0)
        {
            param = 0;
        }
        string eftname = "eff_cm_0103_0" + param;
        AppParticleController muzzle;
        muzzle = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, eftname, "Joint", Vector3.zero, rot);
        Transform parent = null;
        while (parent == false)
        {
            parent = GameObject.Find(muzzle.name).transform;
            yield return new WaitForEndOfFrame();
        }
        parent.transform.position = pos;
        float time;
        time = 0.0f;
        while (time < 0.4f)
        {
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        AppParticleController lazer;
        lazer = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0104_00", "Infinite_NoFollow", Vector3.zero, rot);
        scale = 1.0f;
        // The beam width follows param: 0 gives 0.5, 1 gives 1.0 and 2 gives 1.5.
        if (param == 0)
        {
            scale = 0.5f;
        }
        else if (param == 1)
        {
            scale = 1.0f;            
        }
        else if (param == 2)
        {
            scale = 1.5f;
        }
        parent = null;
        while (parent == false)
        {
            parent = GameObject.Find(lazer.name).transform;
            yield return new WaitForEndOfFrame();
        }
        parent.transform.localScale = Vector3.one * scale;
        parent.transform.position = pos;
        Transform target = null;
        // Each frame the effect's descendants are searched for "root01/target01" until the beam's
        // moving end appears; this child is swept below.
        while (target == false)
        {
            Transform[] childlist;
            childlist = parent.GetComponentsInChildren<Transform>();
            foreach (Transform child in childlist)
            {
                Transform root;
                root = child.FindChild("root01/target01");
                if (root)
                {
                    target = root;
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        // The chosen target is added first, so it is always hit and Contains keeps it from being
        // added twice.
        List<AppCharacter> dmglist = new List<AppCharacter>();
        dmglist.Add(Owner.EnemyTarget);
        int frame = 0;
        int framelimit = 10;
        float dis;
        // The step makes the sweep end near local x -30; for example, a start at x = -5 gives (30
        // - 5) / 10 = 2.5 per frame, and -5 - 25 = -30.
        dis = 30.0f - Mathf.Abs(target.localPosition.x);
        dis = dis / framelimit;
        while (frame < framelimit)
        {
            frame++;
            Vector3 local;
            local = target.localPosition;

            foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry)
            {
                // The implicit Unity bool skips destroyed entries in PlListEntry.
                if (chr == true)
                {
                    if (dmglist.Contains(chr) == false)
                    {
                        // The hit radius uses the raw mEnemyAttackParamI0, not the clamped param;
                        // for example, a base scale of 1 with param 2 gives 4, and param 0 gives
                        // 0.
                        if (Vector3.Distance(target.transform.position, chr.transform.position) <= SystemBase<BattleSystem>.Instance.mPlayerBaseScale * Owner.mEnemyAttackParamI0 * 2.0f)
                        {
                            dmglist.Add(chr);
                        }
                    }
                }
            }

            local.x -= dis;
            target.localPosition = local;
            yield return new WaitForEndOfFrame();
        }
        // All gathered characters are hit in one call after the sweep ends.
        SystemBase<BattleSystem>.Instance.HitEnemyLineAttack(Owner, dmglist);
        frame = 0;
        framelimit = 30;
		
        // The shrink step is one thirtieth of the current z; for example, z = 1.5 loses 0.05 per
        // frame. The loop also stops early once z reaches zero.
        scale = parent.localScale.z;
        scale = scale / framelimit;
        while (frame < framelimit)
        {
            frame++;
            Vector3 local;
            local = parent.localScale;
            local.z -= scale;
            parent.localScale = local;
            if (parent.localScale.z <= 0.0f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        // The beam is removed by effect name on the owner; the muzzle effect is not removed here.
        SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_0104_00", 0.0f);
        Owner.mFlgEnemyAtk = false;
    }

    /// <summary>
    /// Human line attack: shows a flash effect, takes its "tama01" parent and the bullet effect's
    /// "line00" parent as hidden templates, and clones pairs of them into parallel lanes. The first
    /// line clone then sweeps for hits over 20 frames before the combined hit.
    /// </summary>
    private IEnumerator CreateLineEftHuman()
    {
        Owner.mFlgEnemyAtk = true;
        Vector3 offset;
        offset = Vector3.forward;
        // The offset is one unit forward plus one unit to the facing side; for example, "r_" gives
        // (-1,0,1).
        if (Owner.mAnimDir == "r_")
        {
            offset += Vector3.left;
        }
        else
        {
            offset += Vector3.right;
        }

        Vector3 pos;
        pos = Owner.transform.position + offset;

        Vector3 vec;
        // The offset is subtracted again, so the aim is measured from the owner's position shifted
        // by twice the offset.
        vec = Owner.EnemyTarget.transform.position - pos - offset;
        vec.y = 0.0f;
        vec.Normalize();
        float ang;
        ang = Vector3.Angle(Vector3.left, vec);
        if (vec.z < 0.0f)
        {
            ang = -ang;
        }
        Vector3 rot = new Vector3(0.0f, ang, 0.0f);

        int i = 0;
        // Waits 10 frames, counted by frame rather than by time.
        while (i < 10)
        {
            i++;
            yield return new WaitForEndOfFrame();
        }

        AppParticleController flash;
        flash = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0124_00", "Joint", offset, Vector3.zero);
        Transform flashparent = null;
        while (flashparent == false)
        {
            flashparent = GameObject.Find(flash.name).transform;
            yield return new WaitForEndOfFrame();
        }
        flashparent.localScale = Vector3.one;

        Vector3 p;
        p = flashparent.transform.position;
        // The flash is placed at the shared effect height; the bullet root is later copied to this
        // position.
        p.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
        flashparent.transform.position = p;

        Transform tama = null;

        // tamaparentから弾オブジェクトを取得できるまで待つ
        while (tama == false)
        {
            Transform[] childlist;
            childlist = flashparent.GetComponentsInChildren<Transform>();
            foreach (Transform child in childlist)
            {
                Transform root;
                root = child.FindChild("tama01");
                if (root)
                {
                    tama = root.parent;
                    break;
                }
            }

            yield return new WaitForEndOfFrame();
        }

        tama.gameObject.SetActive(false);

        AppParticleController	bullet;
        bullet = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0125_00", "Infinite_NoFollow", offset, rot);
        Transform bparent = null;
        while (bparent == false)
        {
            bparent = GameObject.Find(bullet.name).transform;
            yield return new WaitForEndOfFrame();
        }
        bparent.localScale = Vector3.one;
        bparent.transform.position = flashparent.transform.position;
        p.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
        Transform line = null;
        // parentからlineオブジェクトを取得できるまで待つ
        while (line == false)
        {
            Transform[] childlist;
            childlist = bparent.GetComponentsInChildren<Transform>();
            foreach (Transform child in childlist)
            {
                Transform root;
                root = child.FindChild("line00");
                if (root)
                {
                    line = root.parent;
                    break;
                }
            }

            yield return new WaitForEndOfFrame();
        }

        // The line template is hidden the same way; clones are set active one by one.
        line.gameObject.SetActive(false);

        int createframe = 3;
        // createframe is the last frame on which clones may be made: 0 gives 3, 1 gives 9 and 2
        // gives 15, and any other value keeps 3.
        switch (Owner.mEnemyAttackParamI0)
        {
            case 0:
                createframe = 3;
                break;
            case 1:
                createframe = 9;
                break;
            case 2:
                createframe = 15;
                break;
        }
        List<Transform> bulletlist = new List<Transform>();
        List<AppCharacter> dmglist = new List<AppCharacter>();
        dmglist.Add(Owner.EnemyTarget);
        int frame = 0;
        int framelimit = 20;
        int loopcnt = 0;
        float adjust = 0.5f;

        // On frames 0 to createframe that are multiples of 3, one line and tama pair is cloned, so
        // param 0, 1 and 2 give 2, 4 and 6 pairs.
        while (frame < framelimit)
        {
            if (frame <= createframe)
            {
                if (frame % 3 == 0)
                {
                    Transform t;
                    t = (Transform)Object.Instantiate(line);
                    t.parent = line.parent;
                    t.localPosition = new Vector3(0.0f, 0.0f, adjust);
                    t.localRotation = Quaternion.Euler(Vector3.zero);
                    t.gameObject.SetActive(true);
                    t.GetComponent<ParticleSystem>().Play();
                    t.FindChild("line00").GetComponent<ParticleSystem>().Play();

                    bulletlist.Add(t);

                    // Tama clones go to the same z lane but are not added to bulletlist, so they
                    // are never moved.
                    t = (Transform)Object.Instantiate(tama);
                    t.parent = tama.parent;
                    t.localPosition = new Vector3(0.0f, 0.0f, adjust);
                    t.localRotation = Quaternion.Euler(Vector3.zero);
                    t.gameObject.SetActive(true);
                    // adjust alternates sides and widens, so the lanes run 0.5, -0.5, 1.5, -1.5,
                    // 2.5 and -2.5.
                    if (loopcnt % 2 == 0)
                    {
                        adjust *= -1.0f;
                    }
                    else
                    {
                        adjust = adjust * -1.0f + 1.0f;
                    }
                    loopcnt++;
                }
            }
            // The loop stops at the first destroyed clone, which leaves any clones after it
            // unmoved for that frame.
            foreach (Transform obj in bulletlist)
            {
                if (obj == null)
                {
                    break;
                }
                Vector3 local;
                local = obj.localPosition;
                // Only the first clone tests for hits, with its z pulled back to 0. Its radius is
                // mPlayerBaseScale times mEnemyAttackParamI0, without the factor of 2 used in
                // Koro.
                if (obj == bulletlist[0])
                {
                    Vector3 temp;
                    temp = obj.localPosition;
                    temp.z = 0.0f;
                    obj.localPosition = temp;
                    foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry)
                    {
                        if (chr == true)
                        {
                            if (dmglist.Contains(chr) == false)
                            {
                                if (Vector3.Distance(obj.position, chr.transform.position) <= SystemBase<BattleSystem>.Instance.mPlayerBaseScale * Owner.mEnemyAttackParamI0)
                                {
                                    dmglist.Add(chr);
                                }
                            }
                        }
                    }
                }
                // Every line clone moves 0.8 local units along -X each frame, which is 16 units
                // over the 20 frames.
                local.x -= 0.8f;
                obj.localPosition = local;
            }
            frame++;
            yield return new WaitForEndOfFrame();
        }
        // Only the bullet effect is removed by name here.
        SystemBase<BattleSystem>.Instance.HitEnemyLineAttack(Owner, dmglist);
        SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_0125_00", 0.0f);
        Owner.mFlgEnemyAtk = false;
        yield break;

    }
    /// <summary>
    /// Monster line attack: like Koro, but the muzzle sits one unit forward and 0.3 above
    /// EFT_CREATE_HEIGHT, the wait is 10 frames, and the beam's scale is set on z only before the
    /// same sweep and shrink.
    /// </summary>
    private IEnumerator CreateLineEftMonster()
    {
        Owner.mFlgEnemyAtk = true;
        Vector3 offset;
        offset = Vector3.forward;
        Vector3 pos;
        pos = Owner.transform.position + offset;

        Vector3 vec;
        vec = Owner.EnemyTarget.transform.position - pos;
        vec.y = 0.0f;
        vec.Normalize();
        float ang;
        ang = Vector3.Angle(Vector3.left, vec);
        if (vec.z < 0.0f)
        {
            ang = -ang;
        }
        Vector3 rot = new Vector3(0.0f, ang, 0.0f);

        int param;
        param = Owner.mEnemyAttackParamI0;
        if (param > 2 || param < 0)
        {
            param = 0;
        }
        string eftname = "eff_cm_0150_0" + param;
        AppParticleController	muzzle;
        muzzle = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, eftname, "Joint", Vector3.forward, rot);
        Transform parent = null;
        while (parent == false)
        {
            parent = GameObject.Find(muzzle.name).transform;
            // The height is set on the same frame the lookup first succeeds, before the loop
            // yields.
            if (parent)
            {
                Vector3 p;
                p = parent.localPosition;
                p.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT + 0.3f;//足場と上げた高さ×２
                parent.localPosition = p;
            }
            yield return new WaitForEndOfFrame();
        }
        int frame = 0;
        int framelimit = 10;
        while (frame < framelimit)
        {
            frame++;
            yield return new WaitForEndOfFrame();
        }

        AppParticleController	lazer;
        // The beam's z width follows param in the same way as Koro: 0.5, 1.0 or 1.5.
        lazer = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0151_00", "Infinite_NoFollow", Vector3.forward, rot);
        float scale = 1.0f;
        if (param == 0)
        {
            scale = 0.5f;
        }
        else if (param == 1)
        {
            scale = 1.0f;
        }
        else if (param == 2)
        {
            scale = 1.5f;
        }
        parent = null;
        while (parent == false)
        {
            parent = GameObject.Find(lazer.name).transform;
            if (parent)
            {
                parent.localScale = new Vector3(1.0f, 1.0f, scale);
            }
            yield return new WaitForEndOfFrame();
        }
        // The muzzle is looked up again by name so the beam starts at the muzzle's local position.
        parent.localPosition = GameObject.Find(muzzle.name).transform.localPosition; 
        Transform target = null;
        while (target == false)
        {
            Transform[] childlist;
            childlist = parent.GetComponentsInChildren<Transform>();
            foreach (Transform child in childlist)
            {
                Transform root;
                root = child.FindChild("root01/target01");
                if (root)
                {
                    target = root;
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        List<AppCharacter> dmglist = new List<AppCharacter>();
        dmglist.Add(Owner.EnemyTarget);
        frame = 0;
        framelimit = 10;
        float dis;
        dis = 30.0f - Mathf.Abs(target.localPosition.x);
        dis = dis / framelimit;
        while (frame < framelimit)
        {
            frame++;
            Vector3 local;
            local = target.localPosition;
            foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry)
            {
                if (chr == true)
                {
                    if (dmglist.Contains(chr) == false)
                    {
                        // Here the radius has no factor of 2, so param 0 again gives a radius of
                        // 0.
                        if (Vector3.Distance(target.transform.position, chr.transform.position) <= SystemBase<BattleSystem>.Instance.mPlayerBaseScale * Owner.mEnemyAttackParamI0)
                        {
                            dmglist.Add(chr);
                        }
                    }
                }
            }

            local.x -= dis;
            target.localPosition = local; 
           yield return new WaitForEndOfFrame();
        }
        SystemBase<BattleSystem>.Instance.HitEnemyLineAttack(Owner, dmglist);
        frame = 0;
        framelimit = 30;
		
        scale = parent.localScale.z;
        scale = scale / framelimit;
        while (frame < framelimit)
        {
            frame++;
            Vector3 local;
            local = parent.localScale;
            local.z -= scale;
            parent.localScale = local;
            if (parent.localScale.z <= 0.0f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        // As in Koro, only the beam is removed and the muzzle effect is left in place.
        SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_0151_00", 0.0f);
        Owner.mFlgEnemyAtk = false;
        yield break;
    }




}
