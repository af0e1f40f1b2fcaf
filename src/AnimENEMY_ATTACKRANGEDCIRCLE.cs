/*
 * Plays an enemy's ranged area attack. Init stops the enemy and turns it toward the target, then
 * shows the left or right "attack_b" animation. It also tweens the body scale up with an elastic
 * ease and lifts the owner by one unit. For MONSTER and MON_SOC it starts a coroutine that flies a
 * projectile effect toward the target. The coroutine holds Owner.mFlgEnemyAtk true while it runs
 * and waits frame by frame for spawned effects to appear. It then spawns a bomb effect, calls
 * HitCircleAttack at the target's position and removes the projectile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimENEMY_ATTACKRANGEDCIRCLE : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}


	public AnimENEMY_ATTACKRANGEDCIRCLE():base()
	{
	}

    public override eANIMNO getAnimNo()
	{
        return eANIMNO.ENEMY_ATTACKRANGEDCIRCLE;

	}

	public override void Init()
	{
        Utility.setFLAG(ref Owner.mAnmF, AppCharacter.FLAG_ANM_CANCEL | 0x800u);	// ステップ移行中

		if (!SystemBase<BattleSystem>.Instance.AllReflectMode) {
			Owner.MoveStop();
		}

		//処理メソッド登録
		Owner.SetAttackDelegate(Owner.mEnemyAttackType);

		// デフォルトアニメを非表示
		if (Owner.mNowAnimObj) {
			Owner.mNowAnimObj.SetActive(false);
		}

		// The target direction is flattened to the ground plane before normalizing, so height
		// differences do not tilt the facing.
		Vector3 vec = Owner.EnemyTarget.transform.position - transform.position;
		vec.y = 0.0f;
		vec.Normalize();
		Owner.SetDir(vec);

		// A target toward negative x picks the "r_" set, anything else "l_"; the coroutines reuse
		// mAnimDir to choose their side offset.
		if (vec.x < 0.0f) {
			Owner.mAnimDir = "r_";
		} else {
			Owner.mAnimDir = "l_";
		}

		//表示するアニメ
		string eAnimMotionName = string.Empty;

		switch (Owner.mEmCtg) {
		case ChrDefine.eEnemyCategory.MAN:
			eAnimMotionName = "attack_b";
			break;

		case ChrDefine.eEnemyCategory.HUMAN:
			eAnimMotionName = "attack_b";
			break;

		case ChrDefine.eEnemyCategory.MONSTER:
		case ChrDefine.eEnemyCategory.MON_SOC:
			eAnimMotionName = "attack_b";
			break;

		default:
			eAnimMotionName = "attack_b";
			break;
		}

		//アニメ表示
		Transform trRender = transform.FindChild("anim/" + Owner.mAnimDir + eAnimMotionName);

		// If the child is missing, mNowAnimObj keeps pointing at the object hidden above.
		if (trRender)
		{
			trRender.gameObject.SetActive(true);
			Owner.mNowAnimObj = trRender.gameObject;
		}

		//拡大する
		Vector3 scale = Owner.mScale + new Vector3(1.0f, 0.0f, 1.0f);

		iTween.ScaleTo(Owner.gameObject,
				iTween.Hash(
					"x", scale.x,
					"y", scale.y,
					"z", scale.z,
					"time", 0.4f,
					"easetype", iTween.EaseType.easeOutElastic
				)
			);

		Owner.gameObject.transform.position += new Vector3(0.0f, 1.0f, 0.0f);

		// Only MONSTER and MON_SOC start a projectile coroutine; other categories start none here.
		switch (Owner.mEmCtg) {
		case ChrDefine.eEnemyCategory.MAN:
			break;

		case ChrDefine.eEnemyCategory.HUMAN:
			break;

		case ChrDefine.eEnemyCategory.MONSTER:
		case ChrDefine.eEnemyCategory.MON_SOC:
			StartCoroutine(CreateRangedCircleEftMonster());
			break;

		default:
			break;
		}
	}

	public override void Exec()
	{
		base.Exec();

		// START advances to LOOP on the first call; LOOP does nothing, so the attack itself plays
		// out in the coroutine.
		switch (((AnimENEMY_ATTACKRANGEDCIRCLE.STEP)(AnimStep))) {
		case AnimENEMY_ATTACKRANGEDCIRCLE.STEP.START:
			NextStep(AnimStep + 1);
			break;

		case AnimENEMY_ATTACKRANGEDCIRCLE.STEP.LOOP:
			break;
		default:
			break;
		}
	}

	IEnumerator CreateRangedCircleEftKoro()
	{
		yield break;
	}

	IEnumerator CreateRangedCircleEftHuman()
	{
		Owner.mFlgEnemyAtk = true;

		// The offset is 1.5 forward plus one unit sideways: (-1,0,1.5) for "r_" and (1,0,1.5) for
		// "l_".
		Vector3 offset = Vector3.forward * 1.5f;

		if (Owner.mAnimDir == "r_") {
			offset += Vector3.left;
		} else {
			offset += Vector3.right;
		}

		Vector3 pos = Owner.gameObject.transform.position + offset;
		Vector3 vec = Owner.EnemyTarget.transform.position - pos;
		vec.y = 0.0f;
		vec.Normalize();
		// Vector3.Angle is unsigned (0 to 180) from -x, so it is negated when the target lies
		// toward -z; e.g. (0,0,1) gives 90 and (0,0,-1) gives -90.
		float ang = Vector3.Angle(Vector3.left, vec);								// 見ている方向のベクトル変換

		if (vec.z < 0) {
			ang = -ang;
		}

		Vector3 rot = new Vector3(0.0f, ang, 0.0f);

		AppParticleController cont;

		if (Owner.mAnimDir == "r_") {
			cont = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0121_00", "Joint", offset);
		} else {
			cont = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0122_00", "Joint", offset);
		}
		
		Transform parent = null;

		while (!parent) {
			parent = GameObject.Find(cont.name).transform;
			yield return new WaitForEndOfFrame();
		}

		parent.localScale = Vector3.one;
		{
			Vector3 p = parent.transform.position;
			p.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
			parent.transform.position = p;
		}

		AppParticleController grenade = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0123_00", "Joint2", Vector3.forward * 1.5f, rot);

		parent = null;

		while (!parent) {
			parent = GameObject.Find(grenade.name).transform;
			yield return new WaitForEndOfFrame();
		}

		parent.localScale = Vector3.one;
		{
			Vector3 p = parent.transform.position;
			p.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
			parent.transform.position = p;
		}

		Transform line = null;

		// Searches the projectile's hierarchy each frame for a child named "light00"; its parent
		// is the transform moved below.
		while (!line) {
			Transform[] childlist = parent.GetComponentsInChildren<Transform>();
			foreach (Transform child in childlist) {
				Transform root = child.FindChild("light00");

				if (root) {
					line = root.parent;
					break;
				}
			}

			yield return new WaitForEndOfFrame();
		}

		// dis starts as one 25th of the distance and grows 2% per frame; e.g. 10 units gives steps
		// of 0.4, 0.408, ... totalling about 12.8 over 25 frames.
		int framelimit = 25;
		float dis = Vector3.Distance(Owner.EnemyTarget.transform.position, line.position);

		dis /= framelimit;

		float z_temp = 0.0f;
		float z_prev = 0.0f;
		// pow is 1 (-1 for "l_") and sabun is -pow/10: the first frame kicks z by pow, and each
		// later frame slows it by a tenth of that.
		float pow = framelimit / 25.0f;

		if (Owner.mAnimDir == "l_") {
			pow *= -1.0f;
		}

		float sabun = (pow / 10.0f) * -1.0f;

		float F = 0.0f;

		int frame = 0;

		while (frame < framelimit) {
			if (frame == 0) {
				F = pow;
			} else {
				F = sabun;
			}

			++frame;

			Vector3 local = line.localPosition;

			local.x -= dis;
			dis *= 1.02f;

			z_temp = local.z;
			// Each step adds the previous z change plus F; from z = 0 with pow 1, z runs 1, 1.9,
			// 2.7, ..., peaks at 5.5 on frames 10 and 11 and is back at 0 on frame 21.
			local.z += (local.z - z_prev) + F;	// 現在　+　（現在 - 前の）
			z_prev = z_temp;

			line.localPosition = local;

			float length = Vector3.Distance(Owner.EnemyTarget.transform.position, line.position);

			// Within mPlayerBaseScale of the target, a bomb effect spawns (count 0 if
			// mEnemyAttackParamI0 <= 0, else 999) and the loop ends early.
			if (length <= SystemBase<BattleSystem>.Instance.mPlayerBaseScale) {
				int i = 0;

				if (Owner.mEnemyAttackParamI0 <= 0) {
					i = 0;
				} else {
					i = 999;
				}

				Owner.CreateEffect(Owner.EnemyTarget,  ChrDefine.eAttackType.BOMB, 0, i, true);
				break;
			}

			yield return new WaitForEndOfFrame();
		}

		// Runs whether or not the projectile reached the target, at the target's current position.
		SystemBase<BattleSystem>.Instance.HitCircleAttack(Owner.EnemyTarget.transform.position, Owner);

		SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_0123_00", 0.0f);

		Owner.mFlgEnemyAtk = false;

		yield break;
	}

	/// <summary>
	/// Spawns a smoke effect and a projectile, then moves the projectile with evenly spaced x steps
	/// along precomputed z offsets; the bomb and the hit follow the loop whether it ended early or
	/// not.
	/// </summary>
	IEnumerator CreateRangedCircleEftMonster()
	{
		Owner.mFlgEnemyAtk = true;

		Vector3 offset = Vector3.forward * 1.5f;

		if (Owner.mAnimDir == "r_") {
			offset += Vector3.left;
		} else {
			offset += Vector3.right;
		}
			
		AppParticleController smoke = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0132_00", "Joint2", offset);

		Transform smokeparent = null;

		while (!smokeparent) {
			smokeparent = GameObject.Find(smoke.name).transform;
			yield return new WaitForEndOfFrame();
		}

		smokeparent.localScale = Vector3.one;
		{
			Vector3 p = smokeparent.transform.position;
			p.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
			smokeparent.transform.position = p;
		}

		Vector3 vec = Owner.EnemyTarget.transform.position - Owner.gameObject.transform.position;
		vec.y = 0.0f;
		vec.Normalize();
		float ang = Vector3.Angle(Vector3.left, vec);								// 見ている方向のベクトル変換

		if (vec.z < 0.0f) {
			ang = -ang;
		}

		Vector3 rot = new Vector3(0.0f, ang, 0.0f);

		AppParticleController grenade = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0133_00", "Joint2", offset, rot);

		Transform parent = null;

		while (!parent) {
			parent = GameObject.Find(grenade.name).transform;
			yield return new WaitForEndOfFrame();
		}

		parent.localScale = Vector3.one;
		{
			Vector3 p = parent.transform.position;
			p.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
			parent.transform.position = p;
		}

		Transform line = null;

		while (!line) {
			Transform[] childlist = parent.GetComponentsInChildren<Transform>();
			foreach (Transform child in childlist) {
				Transform root = child.FindChild("smoke02");

				if (root) {
					line = root.parent;
					break;
				}
			}

			yield return new WaitForEndOfFrame();
		}

		// Here the x step stays fixed: dis is distance / 20, e.g. 10 units gives 0.5 per step.
		int framelimit = 20;

		float dis = Vector3.Distance(Owner.EnemyTarget.transform.position, line.position);

		dis /= framelimit;

		List<float> zposlist = new List<float>();

		float z_temp = 0.0f;
		float z_prev = 0.0f;
		// pow is 1, negated when the target lies toward +x.
		float pow = framelimit / 20.0f;

		if (vec.x > 0.0f) {
			pow *= -1.0f;
		}

		float sabun = (pow / 10.0f) * -1.0f;

		float F = 0.0f;

		Vector3 localpos = line.localPosition;

		// Precomputes 20 z values with the same recurrence; from z = 0 with pow 1 they run 1, 1.9,
		// 2.7, ... and end at 1.
		for (int i=0; i<framelimit; ++i) {
			if (i == 0) {
				F = pow;
			} else {
				F = sabun;
			}

			Vector3 local = localpos;

			z_temp = local.z;
			local.z += (local.z - z_prev) + F;	// 現在　+　（現在 - 前の）
			z_prev = z_temp;

			localpos = local;

			zposlist.Add(local.z);
		}

		Vector3 startpos = line.localPosition;
		Vector3 prev = line.position;

		int frame = 0;

		while (frame < framelimit) {
			++frame;

			Vector3 local = startpos;

			// x is set absolutely as -dis * frame, so after 20 steps it reaches the full measured
			// distance from local zero.
			local.x = -dis * frame;
			local.z = zposlist[frame - 1];

			line.localPosition = local;

			Vector3 diff = local - prev;
			diff.Normalize();

			// Orients the projectile along its latest step, flipped when the target lies toward
			// -z.
			if (vec.z < 0.0f) {
				diff = -diff;
			}

			line.localRotation = Quaternion.LookRotation(diff);

			prev = line.position;

			float length = Vector3.Distance(Owner.EnemyTarget.transform.position, line.position);

			if (length <= SystemBase<BattleSystem>.Instance.mPlayerBaseScale) {
				break;
			}

			// Steps once per physics tick rather than once per rendered frame.
			yield return new WaitForFixedUpdate();
		}

		int cnt = 0;

		if (Owner.mEnemyAttackParamI0 <= 0) {
			cnt = 0;
		} else {
			cnt = 999;
		}

		Owner.CreateEffect(Owner.EnemyTarget,  ChrDefine.eAttackType.BOMB, 0, cnt, true);

		SystemBase<BattleSystem>.Instance.HitCircleAttack(Owner.EnemyTarget.transform.position, Owner);

		SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_0133_00", 0.0f);

		Owner.mFlgEnemyAtk = false;

		yield break;
	}
};
