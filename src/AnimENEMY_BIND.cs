/// <summary>
/// Shows an enemy's bound state. Init stops movement unless AllReflectMode is on and hides the
/// current animation object. It shows the direction's "down" child in its place, keeping the old
/// reference if that child is missing. Exec advances from START to LOOP once and then does nothing.
/// </summary>
public class  AnimENEMY_BIND:AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}

	public  AnimENEMY_BIND():base()
	{
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_BIND;
	}

	public override void Init()
	{
		base.Init();
		
		Utility.setFLAG(ref Owner.mAnmF,AppCharacter.FLAG_ANM_CANCEL);	// ステップ移行中
		
		if(BattleSystem.Instance.AllReflectMode == false){
			Owner.MoveStop();
		}
		
		//エフェクト切り替え
		Owner.mNowAnimObj.SetActive(false);
		
		UnityEngine.Transform trRender=transform.Find("anim/"+Owner.mAnimDir+"down");
		
		if(trRender){
			trRender.gameObject.SetActive(true);
			Owner.mNowAnimObj=trRender.gameObject;
		}

		
	}
	
	public override void  Exec()
	{
		base.Exec();
		
		switch((STEP)AnimStep){
		case	STEP.START:
	
			NextStep(AnimStep+1);
			break;
	
		default:
	
			break;
		}
	}

}
