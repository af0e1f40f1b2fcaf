/*
 * Horizontal zigzag enemy state. Init stops the owner outside all-reflect mode and sets FlgNotSlow
 * to false. Exec applies InitSetting once on the first tick, then stays in an empty LOOP.
 */
using UnityEngine;

public class AnimENEMY_MOVEZIGZAG_H : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.ENEMY_MOVEZIGZAG_H;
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
		switch ((AnimENEMY_MOVEZIGZAG_H.STEP)this.AnimStep)
		{
		case AnimENEMY_MOVEZIGZAG_H.STEP.START:
			this.InitSetting();
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimENEMY_MOVEZIGZAG_H.STEP.LOOP:
			break;
		}
	}

	private void InitSetting()
	{
		// Always stops before applying mSpeedMax, whatever the reflect mode.
		this.Owner.MoveStop();
		this.Owner.SetSpeed(this.Owner.mSpeedMax);
	}
}
