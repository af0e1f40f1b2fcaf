/*
 * Keeps an enemy still. Init stops it unless AllReflectMode is on and clears FlgNotSlow. Exec only
 * advances START to LOOP, and no speed is ever set here.
 */
using UnityEngine;

public class  AnimENEMY_MOVENONE:AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	public AnimENEMY_MOVENONE():base()
	{
	}
	
	public override AnimBase.eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_MOVENONE;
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

			NextStep(AnimStep+1);
			break;
	
		case	STEP.LOOP:
			break;
		}
		
	}
	
}
