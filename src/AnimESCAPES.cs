/*
 * Escape state that starts the escape move in Init. After 0.2 s it updates mChrF and deactivates
 * the owner's GameObject, then parks in END.
 */
using UnityEngine;

public class AnimESCAPES : AnimBase
{
	private enum STEP
	{
		START,
		LOOP,
		END
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.ESCAPES;
	}

	public override void Init()
	{
		base.Init();
		Debug.Log("PLAYE_ESCAPES");
		this.Owner.HandL(1);
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
		this.Owner.MoveStartEscapesMove();
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimESCAPES.STEP)this.AnimStep)
		{
		case AnimESCAPES.STEP.START:
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimESCAPES.STEP.LOOP:
			// Moving to END makes this deactivation block run only once.
			if (this.AnimTime > 0.2f)
			{
				Utility.orFLAG(ref this.Owner.mChrF, 1u);
				Utility.clrFLAG(ref this.Owner.mChrF, 268435456u);
				this.Owner.gameObject.SetActive(false);
				this.NextStep(this.AnimStep + 1);
			}
			break;
		case AnimESCAPES.STEP.END:
			break;
		}
	}
}
