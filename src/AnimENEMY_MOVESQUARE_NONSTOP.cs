/*
 * Enemy movement state that, on entry, stops the owner unless all-reflect mode is on and sets
 * FlgNotSlow to true. Exec then runs InitSetting on the first tick and stays in LOOP.
 */
using UnityEngine;

public class AnimENEMY_MOVESQUARE_NONSTOP : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.ENEMY_MOVESQUARE_NONSTOP;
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
		switch ((AnimENEMY_MOVESQUARE_NONSTOP.STEP)this.AnimStep)
		{
		case AnimENEMY_MOVESQUARE_NONSTOP.STEP.START:
			this.InitSetting();
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimENEMY_MOVESQUARE_NONSTOP.STEP.LOOP:
			break;
		}
	}

	private void InitSetting()
	{
		// Stops unconditionally, even when Init skipped the stop in all-reflect mode, then starts
		// the owner at its mSpeedMax.
		this.Owner.MoveStop();
		this.Owner.SetSpeed(this.Owner.mSpeedMax);
	}
}
