/*
 * Moves an enemy in random directions. Setting picks a new heading and the matching left or right
 * "move" animation, then stops the owner and sets its speed to mSpeedMax. It runs on the first
 * step and again each time the owner reports its movement stopped, so every stop starts a new leg.
 */
using System;
using UnityEngine;

public class  AnimENEMY_MOVERANDOM:AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	public AnimENEMY_MOVERANDOM():base()
	{
	}
	
	public override AnimBase.eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_MOVERANDOM;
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
		
		switch((STEP)(AnimStep)){
		case	STEP.START:
			Setting();
			
			NextStep(AnimStep+1);
			break;
	
		case	STEP.LOOP:
			if( Owner.IsMoveStop() ){
				Setting();
			}
			break;

		default:

			break;
		}
	}

	void Setting()
	{
		//ﾗﾝﾀﾞﾑ
		Vector3 vec=new Vector3(BattleSystem.GetRandRange(-360f,360f) , 0.0f , BattleSystem.GetRandRange(-360f,360f));

		vec.Normalize();
		Owner.SetDir(vec);

		if(vec.x<0f){
			Owner.mAnimDir="r_";
		}else{
			Owner.mAnimDir="l_";
		}
		
		//エフェクト切り替え
		UnityEngine.Transform trRender=transform.FindChild("anim/"+Owner.mAnimDir+"move");
		
		if(trRender){
			Owner.mNowAnimObj.SetActive(false);
			trRender.gameObject.SetActive(true);
			Owner.mNowAnimObj=trRender.gameObject;
		}

		Owner.MoveStop();
		
		//速度設定
		Owner.SetSpeed(Owner.mSpeedMax);
	}
	
}
