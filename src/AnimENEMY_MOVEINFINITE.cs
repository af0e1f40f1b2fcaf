/*
 * Prepares infinite-pattern movement. Init stops the enemy unless AllReflectMode is on and clears
 * FlgNotSlow. Exec's first step stops it again and sets its speed to mSpeedMax. LOOP does nothing,
 * and no path is computed in this class.
 */
using UnityEngine;


public class  AnimENEMY_MOVEINFINITE:AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	public AnimENEMY_MOVEINFINITE():base()
	{
	}
	
	public override AnimBase.eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_MOVEINFINITE;
	}
	
	public override void Init()
	{
		base.Init();
		
		Utility.setFLAG(ref Owner.mAnmF,AppCharacter.FLAG_ANM_CANCEL);	// ステップ移行中
		
		if(BattleSystem.Instance.AllReflectMode == false){
			Owner.MoveStop();
		}
		
		Owner.FlgNotSlow=false;
	}
	
	//ステップ処理
	public override void  Exec()
	{
		base.Exec();
		
		switch((STEP)AnimStep){
		case	STEP.START:
			InitSetting();
			
			NextStep(AnimStep+1);
			break;
	
		case	STEP.LOOP:
			
			break;

		default:

			break;
		}
	}

	void InitSetting()
	{
		Owner.MoveStop();
		Owner.SetSpeed(Owner.mSpeedMax);
	}

}
