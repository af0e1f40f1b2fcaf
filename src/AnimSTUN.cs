/*
 * Stun state that stops the owner outside all-reflect mode and holds its current facing. Exec then
 * idles in LOOP.
 */
using UnityEngine;

public class AnimSTUN : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.STUN;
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
		// Rotating the forward axis by the current rotation keeps the owner facing where it
		// already looks.
		this.Owner.SetDir(this.Owner.gameObject.transform.rotation * Vector3.forward);
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimSTUN.STEP)this.AnimStep)
		{
		case AnimSTUN.STEP.START:
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimSTUN.STEP.LOOP:
			break;
		}
	}
}
