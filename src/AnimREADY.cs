/*
 * Ready state that stops the owner outside all-reflect mode and spawns a looping sand effect. It
 * plays the "ready" motion on the first tick, and OnDestroy removes the effect.
 */
using System;
using UnityEngine;

public class AnimREADY : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	private AppParticleController mSandEft;

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.READY;
	}

	public override void Init()
	{
		base.Init();
		this.Owner.HandL(1);
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
		if (!SystemBase<BattleSystem>.Instance.AllReflectMode)
		{
			this.Owner.MoveStop();
		}
		// The set bit selects eff_cm_0140_00; otherwise eff_cm_1003_00 is used. The result is
		// stored so OnDestroy can remove it.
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
		switch ((AnimREADY.STEP)this.AnimStep)
		{
		case AnimREADY.STEP.START:
			// The motion is skipped when there is no Animation or when the same mEt2F bit is set.
			if (base.animation != null && !Utility.tstFLAG(this.Owner.mEt2F, 16777216u))
			{
				this.MotionPlay("ready", 0f, 1f);
			}
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimREADY.STEP.LOOP:
			break;
		}
	}

	/// <summary>
	/// Destroys the stored effect component when this state object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		if (this.mSandEft != null)
		{
			UnityEngine.Object.Destroy(this.mSandEft);
		}
	}
}
