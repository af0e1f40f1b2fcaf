/*
 * Entry state that sets flag bits and starts the entry move in Init. After 0.15 s in LOOP it
 * clears the mNotF bits it had set.
 */
using UnityEngine;

public class AnimENTRY : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.ENTRY;
	}

	public override void Init()
	{
		base.Init();
		Debug.Log("PLAYE_ENTRY");
		Utility.clrFLAG(ref this.Owner.mChrF, 1u);
		this.Owner.HandL(1);
		Utility.setFLAG(ref this.Owner.mAnmF, 513u);
		Utility.orFLAG(ref this.Owner.mNotF, 136314880u);
		this.Owner.MoveStartEntryMove();
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimENTRY.STEP)this.AnimStep)
		{
		case AnimENTRY.STEP.START:
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimENTRY.STEP.LOOP:
			// The same mNotF mask that Init or'd in is cleared. This repeats on every tick past
			// 0.15 s.
			if (this.AnimTime > 0.15f)
			{
				Utility.clrFLAG(ref this.Owner.mNotF, 136314880u);
			}
			break;
		}
	}
}
