/*
 * Skill stance state that stops the owner outside all-reflect mode and switches to its "ready"
 * child object. Exec only moves from START to an idle LOOP.
 */
using UnityEngine;

public class AnimSKILL_KAMAE : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.SKILL_KAMAE;
	}

	public override void Init()
	{
		base.Init();
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
		if (!SystemBase<BattleSystem>.Instance.AllReflectMode)
		{
			this.Owner.MoveStop();
		}
		// The path uses the current mAnimDir prefix, for example "anim/l_ready". When the child is
		// absent, mNowAnimObj is left unchanged.
		Transform transform = base.transform.FindChild("anim/" + this.Owner.mAnimDir + "ready");
		if (transform)
		{
			this.Owner.mNowAnimObj.SetActive(false);
			transform.gameObject.SetActive(true);
			this.Owner.mNowAnimObj = transform.gameObject;
			Debug.Log("change");
		}
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimSKILL_KAMAE.STEP)this.AnimStep)
		{
		case AnimSKILL_KAMAE.STEP.START:
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimSKILL_KAMAE.STEP.LOOP:
			break;
		}
	}
}
