/*
 * Enemy zigzag movement state. Init stops the owner unless all-reflect mode is on and clears
 * FlgNotSlow. The first Exec tick restarts the owner at mSpeedMax, and the state then idles in
 * LOOP.
 */
using UnityEngine;

public class AnimENEMY_MOVEZIGZAG : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.ENEMY_MOVEZIGZAG;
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
		switch ((AnimENEMY_MOVEZIGZAG.STEP)this.AnimStep)
		{
		case AnimENEMY_MOVEZIGZAG.STEP.START:
			this.InitSetting();
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimENEMY_MOVEZIGZAG.STEP.LOOP:
			break;
		}
	}

	private void InitSetting()
	{
		// This stop also runs in all-reflect mode, unlike the one in Init.
		this.Owner.MoveStop();
		this.Owner.SetSpeed(this.Owner.mSpeedMax);
	}
}
