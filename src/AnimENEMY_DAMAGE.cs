/*
 * Plays an enemy's hit reaction. Init swaps the shown object to the direction's "dameged" child
 * and starts the Animator state enemy_action_00. Exec moves to LOOP, then on each call checks
 * layer 0's state. Once it has played through, Exec switches the Animator to enemy_action_default
 * and asks the owner for ENEMY_NERVOUS.
 */
using UnityEngine;

public class  AnimENEMY_DAMAGE:AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	public AnimENEMY_DAMAGE():base()
	{
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_DAMAGE;
	}
	
	public override void Init()
	{
		base.Init();
		
		Utility.setFLAG(ref Owner.mAnmF,AppCharacter.FLAG_ANM_CANCEL);	// ステップ移行中
		
		if(BattleSystem.Instance.AllReflectMode == false){
			Owner.MoveStop();
		}
		
		//エフェクト切り替え
		UnityEngine.Transform trRender=transform.FindChild("anim/"+Owner.mAnimDir+"dameged");
		
		if(trRender){
			Owner.mNowAnimObj.SetActive(false);
			trRender.gameObject.SetActive(true);
			Owner.mNowAnimObj=trRender.gameObject;
		}

		Animator animator = this.transform.FindChild("anim").GetComponent<Animator>();

		if (animator)
		{
			Debug.Log("Play");
			animator.Play("Base Layer.enemy_action_00");
		}
	}
	
	public override void  Exec()
	{
		base.Exec();
		
		switch((STEP)AnimStep){
		case	STEP.START:
			
			NextStep(AnimStep+1);
			break;
			
		case	STEP.LOOP:

			Animator animator = this.transform.FindChild("anim").GetComponent<Animator>();

			if (animator)
			{
				// normalizedTime reaches 1 when the first playthrough of the state ends.
				if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
				{
					animator.Play("Base Layer.enemy_action_default");

					Owner.animReq(eANIMNO.ENEMY_NERVOUS, 0f, false);
				}
			}

			break;
		}
	}
	
}
