/*
 * Enemy state that stops the owner outside all-reflect mode and shows its "nervous" child object
 * in place of the current one. Exec only advances from START to an idle LOOP.
 */
using UnityEngine;

public class AnimENEMY_NERVOUS : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.ENEMY_NERVOUS;
	}

	public override void Init()
	{
		base.Init();
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
		if (!SystemBase<BattleSystem>.Instance.AllReflectMode)
		{
			this.Owner.MoveStop();
		}
		// The path uses the current mAnimDir prefix; for example "r_" looks up "anim/r_nervous".
		// If no such child exists, mNowAnimObj stays as it was.
		Transform transform = base.transform.FindChild("anim/" + this.Owner.mAnimDir + "nervous");
		if (transform)
		{
			this.Owner.mNowAnimObj.SetActive(false);
			transform.gameObject.SetActive(true);
			this.Owner.mNowAnimObj = transform.gameObject;
		}
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimENEMY_NERVOUS.STEP)this.AnimStep)
		{
		case AnimENEMY_NERVOUS.STEP.START:
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimENEMY_NERVOUS.STEP.LOOP:
			break;
		}
	}
}
