/*
 * Victory state that plays "Win_01" once on the first tick if an Animation exists, then idles in
 * LOOP.
 */
using UnityEngine;

public class AnimWIN02 : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WIN02;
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
		switch ((AnimWIN02.STEP)this.AnimStep)
		{
		case AnimWIN02.STEP.START:
			if (base.animation != null)
			{
				this.MotionPlay("Win_01", 0f, 1f);
			}
			// The step advances whether or not the motion played, so START runs only once.
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimWIN02.STEP.LOOP:
			break;
		}
	}
}
