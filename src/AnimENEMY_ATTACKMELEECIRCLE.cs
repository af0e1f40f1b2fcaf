/*
 * Plays an enemy's circular melee attack. Init stops movement unless all attacks are reflected,
 * installs the attack handler, hides the current sprite, faces the target, shows the left- or
 * right-facing attack_a sprite, pops the scale and lifts the body one unit. MAN enemies get a ring
 * effect whose variant and ring count follow mEnemyAttackParamI0, the monster categories get a
 * category-specific effect, and HUMAN and others get none. Exec advances from START to LOOP once.
 */
using UnityEngine;
using System.Collections;


public class AnimENEMY_ATTACKMELEECIRCLE : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	};

	public AnimENEMY_ATTACKMELEECIRCLE ()
	{
	}

	public override eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_ATTACKMELEECIRCLE;
	}

	public override void Init ()
	{
		Utility.setFLAG(ref this.Owner.mAnmF, 2049u);

		if( !SystemBase<BattleSystem>.Instance.AllReflectMode )
		{
			this.Owner.MoveStop();
		}
		this.Owner.SetAttackDelegate(this.Owner.mEnemyAttackType);

		// Because the old sprite is hidden first, nothing is shown if the attack_a child below is
		// missing.
		if(Owner.mNowAnimObj)
		{
			Owner.mNowAnimObj.SetActive(false);
		}

		Vector3 dir = Owner.EnemyTarget.transform.position - transform.position;
		dir.y = 0f;
		dir.Normalize();
		Owner.SetDir(dir);
		
		if( dir.x < 0f )
		{
			Owner.mAnimDir = "r_";
		}
		else
		{
			Owner.mAnimDir = "l_";
		}

		
		string emotion = string.Empty;
		// Every branch picks attack_a, so the sprite path is l_attack_a or r_attack_a.
		switch(Owner.mEmCtg)
		{
			case ChrDefine.eEnemyCategory.MAN:
				emotion = "attack_a";
				break;
			case ChrDefine.eEnemyCategory.HUMAN:
				emotion = "attack_a";
				break;		
			case ChrDefine.eEnemyCategory.MONSTER:
			case ChrDefine.eEnemyCategory.MON_JAP:
			case ChrDefine.eEnemyCategory.MON_MAT:
			case ChrDefine.eEnemyCategory.MON_SCI:
			case ChrDefine.eEnemyCategory.MON_ENG:
				emotion = "attack_a";
				break;
			default:
				emotion = "attack_a";
				break;
		}	

		
		Transform anim = this.transform.FindChild("anim/" + Owner.mAnimDir + emotion);
		if(anim)
		{
			anim.gameObject.SetActive(true);
			Owner.mNowAnimObj = anim.gameObject;
		}

		Vector3 scale = this.Owner.mScale + new Vector3(1f, 0, 1f);
		iTween.ScaleTo(Owner.gameObject, 
		               iTween.Hash(
						"x", scale.x,
						"y", scale.y,
						"z", scale.z,
						"time", 0.4f,
						"easetype", iTween.EaseType.easeOutElastic));


		Owner.transform.position += new Vector3(0, 1f, 0);
		switch(this.Owner.mEmCtg)
		{
			case ChrDefine.eEnemyCategory.MAN:
				StartCoroutine(CreateMeleeCircleEftKoro());
				break;
			case ChrDefine.eEnemyCategory.HUMAN:
				break;
			
			case ChrDefine.eEnemyCategory.MONSTER:
			case ChrDefine.eEnemyCategory.MON_JAP:
			case ChrDefine.eEnemyCategory.MON_MAT:
			case ChrDefine.eEnemyCategory.MON_SCI:
			case ChrDefine.eEnemyCategory.MON_ENG:
				StartCoroutine(CreateMeleeCircleEftMonster());
				break;
			default:
				break;
		}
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

	private IEnumerator CreateMeleeCircleEftKoro()
	{
		

		Vector3 offset = Vector3.forward * 1.5f;

		// An attack parameter outside 0..2 falls back to 0, so 5 or -1 both load eff_cm_0102_00,
		// while param 2 loads eff_cm_0102_02.
		int param = Owner.mEnemyAttackParamI0;
		if(param > 2 || param < 0)
		{
			param = 0;
		}

		string eftname = "eff_cm_0102_0" + param;
		// The effect spawns 1.5 units forward on Joint2, and once found its root is moved to the
		// owner's position at EFT_CREATE_HEIGHT.
		AppParticleController cont = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, eftname,"Joint2",offset, Vector3.zero);
		
		Transform parent = null;
		while(!parent)
		{
			parent = GameObject.Find(cont.name).transform;
			yield return new WaitForEndOfFrame();
		}
		
		Vector3 pos = Owner.transform.position;
		pos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
		parent.transform.position = pos;
		
		
		Transform ringparent = null;
		// Each frame, the search looks for the parent of ring00 and hides it, so colours are set
		// before it becomes visible.
		while(!ringparent)
		{
			Transform[] childlist = parent.GetComponentsInChildren<Transform>();
			foreach(Transform child in childlist)
			{
				Transform root = child.FindChild("ring00");
				if(root)
				{
					ringparent = root.parent;
					ringparent.gameObject.SetActive(false);
					break;
				}
				
			}
			yield return new WaitForEndOfFrame();
		}
		
		
		if(ringparent)
		{
			
			// The ring count grows with param: param 0 tints ring00 to ring05, and param 2 tints
			// ring00 to ring07.
			for(int i = 0; i < 6 + param; ++i)
			{
				Transform t = ringparent.FindChild("ring0" + i);
				if(t)
				{
					ParticleSystem system = t.GetComponent<ParticleSystem>();
					if(system)
					{
						Color32 color = new Color32();
						try
						{
							// If effect_RGB or its SpriteRenderer is missing, the access throws
							// and yellow is used instead.
							color = ((SpriteRenderer)Owner.transform.FindChild("effect_RGB").GetComponent<SpriteRenderer>()).color;
						}
						catch
						{
							color = (Color32)Color.yellow;
						}

						system.startColor = color;
					}
				}
			}
		}

		ringparent.gameObject.SetActive(true);
		ringparent.GetComponent<ParticleSystem>().Play();
	}

	private IEnumerator CreateMeleeCircleEftHuman()
	{
		yield break;
	}

	/// <summary>
	/// Spawns the monster circle effect and snaps its root to the owner's position at the effect
	/// height, with no recolouring as the MAN variant does.
	/// </summary>
	private IEnumerator CreateMeleeCircleEftMonster()
	{
		
		Vector3 offset = Vector3.forward * 1.5f;					
		string eftname = GetCircleEftNameMonster();
		AppParticleController cont = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, eftname,"Joint2",offset, Vector3.zero);
		
		Transform parent = null;
		while(!parent)
		{
			parent = GameObject.Find(cont.name).transform;
			yield return new WaitForEndOfFrame();
		}
		
		Vector3 pos = Owner.transform.position;
		pos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
		parent.transform.position = pos;
	}

	/// <summary>
	/// Builds the effect name from a category prefix plus the clamped attack parameter: MON_ENG
	/// with param 1 gives eff_cm_0134_01, and a param of 4 becomes 0.
	/// </summary>
	private string GetCircleEftNameMonster()
	{
		string eftname = string.Empty;
		switch(Owner.mEmCtg)
		{			
			case ChrDefine.eEnemyCategory.MON_JAP:
			case ChrDefine.eEnemyCategory.MON_SCI:
				eftname = "eff_cm_0130_0";
				break;
			case ChrDefine.eEnemyCategory.MONSTER:
			case ChrDefine.eEnemyCategory.MON_MAT:
				eftname = "eff_cm_0131_0";
				break;
			case ChrDefine.eEnemyCategory.MON_ENG:
				eftname = "eff_cm_0134_0";
				break;			
			default:
				eftname = "eff_cm_0130_0";
				break;
		}

		int param = Owner.mEnemyAttackParamI0;
		if(param > 2 || param < 0)
		{
			param = 0;
		}

		eftname += param.ToString();

		return(eftname);
	}

}
