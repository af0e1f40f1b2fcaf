/*
 * Skill use state that plays "skill_atonce" on the first tick. It then runs AnimEndCheck on every
 * LOOP tick.
 */
using UnityEngine;

public class AnimSKILL_USE : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.SKILL_USE;
	}

	public override void Init()
	{
		base.Init();
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimSKILL_USE.STEP)this.AnimStep)
		{
		case AnimSKILL_USE.STEP.START:
			if (base.animation != null)
			{
				this.MotionPlay("skill_atonce", 0f, 1f);
				// The clip length becomes AnimEndTime, which AnimEndCheck works with. Without an
				// Animation, AnimEndTime is not set here.
				this.AnimEndTime = base.animation["skill_atonce"].length;
			}
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimSKILL_USE.STEP.LOOP:
			this.AnimEndCheck();
			break;
		}
	}
}
