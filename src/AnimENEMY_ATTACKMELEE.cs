/*
 * Plays an enemy melee attack. Init stops movement unless all attacks are reflected, installs the
 * attack handler, faces the target, swaps in the left- or right-facing attack sprite, pops the
 * scale and lifts the body one unit. For MAN enemies, a coroutine also spawns a ring effect tinted
 * to the enemy's colour. Exec moves from START to LOOP once.
 */
using UnityEngine;
using System.Collections;

public class AnimENEMY_ATTACKMELEE : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	};

	public AnimENEMY_ATTACKMELEE ()
	{
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_ATTACKMELEE;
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

		// The direction is flattened onto the ground plane before normalising, so height
		// difference never affects facing or the left/right choice.
		Vector3 dir = Owner.EnemyTarget.transform.position - transform.position;
		dir.y = 0f;
		dir.Normalize();
		Owner.SetDir(dir);

		// A negative x picks "r_", and zero or positive picks "l_", so a target straight ahead
		// along z uses "l_".
		if( dir.x < 0f )
		{
			Owner.mAnimDir = "r_";
		}
		else
		{
			Owner.mAnimDir = "l_";
		}

		Transform anim = this.transform.FindChild("anim/" + Owner.mAnimDir + "attack_a");
		if(anim)
		{
			Owner.mNowAnimObj.SetActive(false);
			anim.gameObject.SetActive(true);
			Owner.mNowAnimObj = anim.gameObject;
		}

		
		// Only x and z grow by one: for an mScale of (2,2,2) the tween target is (3,2,3), reached
		// in 0.4 s with elastic overshoot.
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
			StartCoroutine(CreateMeleeEftKoro());
				break;
			case ChrDefine.eEnemyCategory.HUMAN:
				break;
			
			case ChrDefine.eEnemyCategory.MONSTER:
				break;

			case ChrDefine.eEnemyCategory.MON_JAP:
			case ChrDefine.eEnemyCategory.MON_MAT:
			case ChrDefine.eEnemyCategory.MON_SCI:
			case ChrDefine.eEnemyCategory.MON_ENG:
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

	private IEnumerator CreateMeleeEftKoro()
	{
		AppParticleController cont = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0100_00","Joint2");

		Transform parent = null;
		while(!parent)
		{
			parent = GameObject.Find(cont.name).transform;
			yield return new WaitForEndOfFrame();
		}
		

		// The effect is offset by mCenterPos scaled by localScale.x, with its y mapped to world z:
		// a centre of (0.5,1) at scale 2 adds 1 to x and 2 to z.
		Vector3 pos = Owner.transform.position;
		float scale = Owner.transform.localScale.x;
		pos.x += Owner.mCenterPos.x * scale;
		pos.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
		pos.z += Owner.mCenterPos.y * scale;
		
		parent.transform.position = pos;
		
		Transform ringparent = null;
		// Each frame, the search looks for the object holding ring01 and hides it, so its
		// particles are recoloured before anything shows.
		while(!ringparent)
		{
			Transform[] childlist = parent.GetComponentsInChildren<Transform>();
			foreach(Transform child in childlist)
			{
				Transform root = child.FindChild("ring01");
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
			// ring01 to ring03 take the owner's effect_RGB sprite colour, and if that lookup
			// throws, yellow is used.
			for(int i = 1; i < 4; ++i)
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
}
