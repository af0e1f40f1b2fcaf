/*
 * Warm-up state that does nothing until the battle reaches its MAIN step. From then on it requests
 * KAMAE on each LOOP tick.
 */
using UnityEngine;

public class AnimWARMUP01 : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WARMUP01;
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
		switch ((AnimWARMUP01.STEP)this.AnimStep)
		{
		case AnimWARMUP01.STEP.START:
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimWARMUP01.STEP.LOOP:
			// Polled every tick, so the switch happens on the first tick the game step is MAIN.
			if (SystemBase<BattleSystem>.Instance.GameStep == BattleSystem.eGSTEP.MAIN)
			{
				this.Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
			}
			break;
		}
	}
}
