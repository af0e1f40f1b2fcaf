/*
 * Shot wind-up state. Init spawns a looping effect chosen by an mEt2F bit. START plays "ready" and
 * the shot voice. LOOP spawns a joint effect once just before SHOT_TIME, then after SHOT_TIME
 * plays the shot sound and requests DASH. OnDestroy removes the looping effect.
 */
using System;
using UnityEngine;

public class AnimSHOTREADY : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	private AppParticleController mSandEft;

	/// <summary>
	/// Guards the pre-shot joint effect so it spawns once per state instance.
	/// </summary>
	private bool mIsOnce;

	/// <summary>
	/// Seconds in LOOP before the shot sound and DASH request; the joint effect fires 0.05 s
	/// earlier.
	/// </summary>
	private readonly float SHOT_TIME = 0.5f;

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.SHOTREADY;
	}

	public override void Init()
	{
		base.Init();
		this.Owner.HandL(1);
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
		if (Utility.tstFLAG(this.Owner.mEt2F, 16777216u))
		{
			this.mSandEft = SystemBase<EffectControlSystem>.Instance.CreateEft(this.Owner.gameObject, "eff_cm_0140_00", "Infinite");
		}
		else
		{
			this.mSandEft = SystemBase<EffectControlSystem>.Instance.CreateEft(this.Owner.gameObject, "eff_cm_1003_00", "Infinite");
		}
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimSHOTREADY.STEP)this.AnimStep)
		{
		case AnimSHOTREADY.STEP.START:
			if (base.animation != null && !Utility.tstFLAG(this.Owner.mEt2F, 16777216u))
			{
				this.MotionPlay("ready", 0f, 1f);
			}
			this.NextStep(this.AnimStep + 1);
			SystemBase<AudioManager2>.Instance.ReqVoice(LoadJsons_VoiceSetting.Get(this.Owner.ChrType), "shot_voice", null);
			break;
		case AnimSHOTREADY.STEP.LOOP:
			// Example: with SHOT_TIME 0.5, the effect spawns on the first tick past 0.45 s.
			if (this.mAnimStepTime > this.SHOT_TIME - 0.05f && !this.mIsOnce)
			{
				Transform transform = this.Owner.gameObject.transform.Find(ChrDefine.GetJointPath("breast"));
				// With the bit set, the breast lookup is replaced by the root joint and
				// eff_cm_0141_00 is used.
				if (Utility.tstFLAG(this.Owner.mEt2F, 16777216u))
				{
					transform = this.Owner.gameObject.transform.Find(ChrDefine.GetJointPath("root"));
					SystemBase<EffectControlSystem>.Instance.CreateEft(this.Owner.gameObject, transform.gameObject, "eff_cm_0141_00", "Joint");
				}
				else
				{
					SystemBase<EffectControlSystem>.Instance.CreateEft(this.Owner.gameObject, transform.gameObject, "eff_cm_1001_00", "Joint");
				}
				this.mIsOnce = true;
			}
			// This check has no once-guard, so it runs on every LOOP tick past 0.5 s while this
			// state remains.
			if (this.mAnimStepTime > this.SHOT_TIME)
			{
				if (Utility.tstFLAG(this.Owner.mEt2F, 16777216u))
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_SkillShot", null);
				}
				else
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Shot", null);
				}
				this.Owner.animReq(AnimBase.eANIMNO.DASH, 0f, false);
			}
			break;
		}
	}

	/// <summary>
	/// Removes the looping effect component created in Init.
	/// </summary>
	private void OnDestroy()
	{
		if (this.mSandEft != null)
		{
			UnityEngine.Object.Destroy(this.mSandEft);
		}
	}
}
