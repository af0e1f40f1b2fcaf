/*
 * An enemy attack with no visual. Init stops movement unless all attacks are reflected and
 * installs the owner's attack handler, and Exec advances from START to LOOP on its first call.
 */
using UnityEngine;

public class AnimENEMY_ATTACKNONE : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	};

	public AnimENEMY_ATTACKNONE ()
	{
	}
	
	public override AnimBase.eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_ATTACKNONE;
	}
	
	public override void Init ()
	{	
		base.Init ();
		Utility.setFLAG(ref this.Owner.mAnmF, 2049u);

		if( !SystemBase<BattleSystem>.Instance.AllReflectMode )
		{
			this.Owner.MoveStop();
		}
		this.Owner.SetAttackDelegate(this.Owner.mEnemyAttackType);
	}
	
	public override void Exec()
	{
		base.Exec();
		
		switch( (STEP)AnimStep)
		{	
		case STEP.START:
			NextStep(AnimStep + 1);
			break;
			
		case STEP.LOOP:
			break;
		}
	}
}
