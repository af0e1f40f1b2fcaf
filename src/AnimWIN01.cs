/*
 * Victory state that plays "Win_00" once on the first tick when an Animation exists, then idles.
 */
using UnityEngine;

public class AnimWIN01 : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WIN01;
	}

	public override void Init()
	{
		base.Init();
		this.Owner.HandL(1);
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimWIN01.STEP)this.AnimStep)
		{
		case AnimWIN01.STEP.START:
			if (base.animation != null)
			{
				this.MotionPlay("Win_00", 0f, 1f);
			}
			// The step advances even without an Animation, so the motion is never retried.
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimWIN01.STEP.LOOP:
			break;
		}
	}
}
