/*
 * Support state that stops the owner outside all-reflect mode and plays "Attack" with a voice
 * line. It then runs AnimEndCheck on each LOOP tick.
 */
using UnityEngine;

public class AnimSUPPORT : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.SUPPORT;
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
	}

	public override void Exec()
	{
		base.Exec();
		switch ((AnimSUPPORT.STEP)this.AnimStep)
		{
		case AnimSUPPORT.STEP.START:
			if (base.animation != null)
			{
				this.MotionPlay("Attack", 0f, 1f);
				// The clip length sets AnimEndTime for AnimEndCheck; without an Animation it is
				// not set here.
				this.AnimEndTime = base.animation["Attack"].length;
			}
			// The voice is requested even when no Animation exists.
			SystemBase<AudioManager2>.Instance.ReqVoice(LoadJsons_VoiceSetting.Get(this.Owner.ChrType), "hitpvp_voice", null);
			this.NextStep(this.AnimStep + 1);
			break;
		case AnimSUPPORT.STEP.LOOP:
			this.AnimEndCheck();
			break;
		}
	}
}
