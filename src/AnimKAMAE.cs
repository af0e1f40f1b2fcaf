/*
 * Stance state that stops the owner and keeps its current facing. Enemy owners then request a
 * movement animation from their move type on each LOOP tick.
 */
using UnityEngine;

public class AnimKAMAE : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.KAMAE;
	}

	public override void Init()
	{
		base.Init();
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
		this.Owner.MoveStop();
		this.Owner.SetDir(this.Owner.gameObject.transform.rotation * Vector3.forward);
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimKAMAE.STEP)this.AnimStep)
		{
		case AnimKAMAE.STEP.START:
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimKAMAE.STEP.LOOP:
			if (this.Owner.tag == "Enemys")
			{
				// Example: mEnemyMoveType 2 gives animation number 38. Non-enemy owners stay in
				// LOOP with no request.
				int num = this.Owner.mEnemyMoveType + 36;
				this.Owner.animReq((AnimBase.eANIMNO)num, 0f, false);
			}
			break;
		}
	}
}
