/*
 * Runs an enemy's entry. Init sets the cancel flag and calls HandL(1). It stops movement unless
 * AllReflectMode is on, sets FLAG_NSTOP and starts the entry movement. Exec's first step resets
 * the "anim" child's rotation, hides all its children and shows only the direction's "move" child.
 * Once AnimTime passes 0.5, each later call hands movement to mEnemyMoveType and clears
 * FLAG_NSTOP.
 */
using UnityEngine;

public class  AnimENEMY_ENTRYNORMAL:AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	public AnimENEMY_ENTRYNORMAL():base()
	{
	}
	
	public override AnimBase.eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_ENTRYNORMAL;
	}
	
	public override void Init()
	{
		base.Init();
		
		Utility.setFLAG(ref Owner.mAnmF,AppCharacter.FLAG_ANM_CANCEL);	// ステップ移行中
		
		//出現ﾓｰｼｮﾝの時だけ手持ち画像を変更
		Owner.HandL(1);
		
		if(BattleSystem.Instance.AllReflectMode == false){
			Owner.MoveStop();
		}
		Utility.orFLAG(ref Owner.mNotF,AppCharacter.FLAG_NSTOP);
		
		//登場ﾓｰｼｮﾝ登録
		Owner.MoveStartEntryMoveEnemy();
	}
	

	//ステップ処理
	public override void  Exec()
	{
		base.Exec();
		
		switch((STEP)AnimStep){
		case	STEP.START:
			UnityEngine.Transform trhand=transform.FindChild("anim");
			
			if(trhand){
				//回転を戻す
				trhand.rotation=UnityEngine.Quaternion.Euler(90f,0f,0f);
				trhand.gameObject.SetActive(true);
				NGUITools.SetActiveChildren(trhand.gameObject ,false);
				trhand=trhand.FindChild(Owner.mAnimDir+"move");
				
				
				trhand.gameObject.SetActive(true);
				
				Owner.mNowAnimObj=trhand.gameObject;
			}
			
			NextStep(AnimStep+1);
			break;
	
		case	STEP.LOOP:
			
			if( AnimTime>0.5f){		
				//決められたモーションに変更
				Owner.SetMoveDelegate(Owner.mEnemyMoveType);
				
				Utility.clrFLAG(ref Owner.mNotF,AppCharacter.FLAG_NSTOP);
			}
			break;

		default:

			break;
		}
		
	}
	
}
