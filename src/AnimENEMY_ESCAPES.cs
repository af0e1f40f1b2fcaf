/*
 * Makes an enemy leave the battle. Init switches its move type to SCREEN_OUT. Setting points the
 * enemy away from the world origin, shows the matching "move" animation and sets its speed.
 * Setting runs on the first step and again whenever the owner's movement has stopped. Once
 * AnimTime passes 1.0, the enemy's dead flag is cleared and it is marked stopped and undrawn. It
 * is then removed from EmEntryList, recorded through AddKillEmData and deactivated.
 */
using System;
using UnityEngine;

public class  AnimENEMY_ESCAPES:AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	public AnimENEMY_ESCAPES():base()
	{
	}
	
	public override AnimBase.eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_ESCAPES;
	}
	
	public override void Init()
	{
		base.Init();
		
		Utility.setFLAG(ref Owner.mAnmF,AppCharacter.FLAG_ANM_CANCEL);	// ステップ移行中
		
		if(BattleSystem.Instance.AllReflectMode == false){
			Owner.MoveStop();
		}
		
		Owner.mEnemyMoveType=(int)ChrDefine.eEnemyMove.SCREEN_OUT;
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

			//逃げて行くアニメーションタイム
			if( AnimTime>1.0f){
				Utility.clrFLAG(ref Owner.mChrF,AppCharacter.FLAG_DEAD);
				Utility.clrFLAG(ref Owner.mPrgF,AppCharacter.FLAG_DRAW);
				Utility.orFLAG(ref Owner.mChrF,AppCharacter.FLAG_STOP);

				SystemBase<BattleSystem>.Instance.EmEntryList.Remove(Owner);
				SystemBase<BattleSystem>.Instance.AddKillEmData(Owner);

				Owner.gameObject.SetActive(false);
			}
			break;
		}
	}

	void Setting()
	{
		//先に音だけ出す
		SystemBase<AudioManager2>.Instance.ReqSE("se_enemy_move", null);

		//真ん中
		Vector3 position =new Vector3(0.0f , 0.0f , 0.0f);
		Vector3 vec =position - transform.position;
		vec.y=0f;
		vec.Normalize();
		// Negating the vector toward the origin aims the enemy outward; e.g. at (3,0,4) it gets
		// (0.6,0,0.8) and therefore "l_".
		vec=-vec;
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
		
		//速度設定
		Owner.SetSpeed(BattleSystem.Instance.ENEMY_MOVESPEED_TO_TARGET);
	}
	
}
