/*
 * Zigzag enemy state that marks FlgNotSlow true in Init and stops the owner when all-reflect mode
 * is off. On its first Exec tick it restarts the owner at mSpeedMax, then waits in LOOP.
 */
using UnityEngine;

public class AnimENEMY_MOVEZIGZAG_NONSTOP : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.ENEMY_MOVEZIGZAG_NONSTOP;
	}

	public override void Init()
	{
		base.Init();
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
		if (!SystemBase<BattleSystem>.Instance.AllReflectMode)
		{
			this.Owner.MoveStop();
		}
		this.Owner.FlgNotSlow = true;
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimENEMY_MOVEZIGZAG_NONSTOP.STEP)this.AnimStep)
		{
		case AnimENEMY_MOVEZIGZAG_NONSTOP.STEP.START:
			this.InitSetting();
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimENEMY_MOVEZIGZAG_NONSTOP.STEP.LOOP:
			break;
		}
	}

	private void InitSetting()
	{
		// This unconditional stop makes the speed change start from a halted owner in both modes.
		this.Owner.MoveStop();
		this.Owner.SetSpeed(this.Owner.mSpeedMax);
	}
}
