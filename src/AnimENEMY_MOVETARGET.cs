/*
 * Enemy state that aims the owner at its EnemyTarget, pulled partly toward the world origin, and
 * swaps to the left or right move object. Exec diverts owners with AI type 11 to ENEMY_ESCAPES;
 * for the rest it aims once and re-aims whenever the owner has stopped.
 */
using System;
using UnityEngine;

public class AnimENEMY_MOVETARGET : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.ENEMY_MOVETARGET;
	}

	public override void Init()
	{
		base.Init();
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
		if (!SystemBase<BattleSystem>.Instance.AllReflectMode)
		{
			this.Owner.MoveStop();
		}
		this.Owner.FlgNotSlow = false;
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimENEMY_MOVETARGET.STEP)this.AnimStep)
		{
		case AnimENEMY_MOVETARGET.STEP.START:
			// For this AI type the step is not advanced; the escape animation is requested
			// instead.
			if (this.Owner.mEnemyAIType == 11)
			{
				this.Owner.animReq(AnimBase.eANIMNO.ENEMY_ESCAPES, 0f, false);
			}
			else
			{
				this.Setting();
				this.NextStep(this.AnimStep + 1);
			}
			break;
		case AnimENEMY_MOVETARGET.STEP.LOOP:
			// Each stop triggers a fresh aim, so the move sound and speed reset repeat on every
			// stop.
			if (this.Owner.IsMoveStop())
			{
				this.Setting();
			}
			break;
		}
	}

	private void Setting()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_enemy_move", null);
		// The direction is the flat unit vector to the target plus half the flat unit vector from
		// the target to the origin. Example: enemy at (0,0,-4) and target at (4,0,0) give roughly
		// (0.707,0,0.707) + 0.5*(-1,0,0) = (0.207,0,0.707). Because x >= 0, "l_" is chosen.
		Vector3 a = this.Owner.EnemyTarget.transform.position - base.transform.position;
		a.y = 0f;
		a.Normalize();
		Vector3 b = Vector3.zero - this.Owner.EnemyTarget.transform.position;
		b.y = 0f;
		b.Normalize();
		a += b * 0.5f;
		this.Owner.SetDir(a);
		if (a.x < 0f)
		{
			this.Owner.mAnimDir = "r_";
		}
		else
		{
			this.Owner.mAnimDir = "l_";
		}
		Transform transform = base.transform.FindChild("anim/" + this.Owner.mAnimDir + "move");
		if (transform)
		{
			this.Owner.mNowAnimObj.SetActive(false);
			transform.gameObject.SetActive(true);
			this.Owner.mNowAnimObj = transform.gameObject;
		}
		this.Owner.SetSpeed(SystemBase<BattleSystem>.Instance.ENEMY_MOVESPEED_TO_TARGET);
	}
}
