/*
 * Plays an enemy's ranged attack. Init stops movement unless all attacks are reflected, installs
 * the attack handler, faces the target, shows the attack_b sprite, lifts the body and pops the
 * scale, then starts a projectile coroutine by category. MAN enemies extend a tentacle toward the
 * target, and the monster categories fire a flash and a bullet. Both coroutines raise mFlgEnemyAtk
 * while running, call HitEnemyRangedAttack once the projectile arrives or runs out of time, remove
 * their effect, then clear the flag. Exec only steps from START to LOOP.
 */
using UnityEngine;
using System.Collections;

public class AnimENEMY_ATTACKRANGED : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	};

	/// <summary>
	/// These are the seconds the tentacle takes to reach full stretch, though the stretch ends
	/// sooner once it comes within mPlayerBaseScale of the target.
	/// </summary>
	private readonly float TENTACLE_STRETCH_TIME = 0.4f;
	/// <summary>
	/// These are the seconds for the retract phase after the hit.
	/// </summary>
	private readonly float TENTACLE_SHORTEN_TIME = 0.3f;

	public AnimENEMY_ATTACKRANGED ()
	{
	}
	
	public override eANIMNO getAnimNo()
	{
		return eANIMNO.ENEMY_ATTACKRANGED;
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

		if(Owner.mNowAnimObj)
		{
			Owner.mNowAnimObj.SetActive(false);
		}

		Vector3 dir = Owner.EnemyTarget.transform.position - transform.position;
		dir.y = 0f;
		dir.Normalize();
		Owner.SetDir(dir);
		
		// A negative x picks r_, otherwise l_, and the monster bullet later reads this to choose
		// the side of its offset.
		if( dir.x < 0f )
		{
			Owner.mAnimDir = "r_";
		}
		else
		{
			Owner.mAnimDir = "l_";
		}

		Transform anim = this.transform.FindChild("anim/" + Owner.mAnimDir + "attack_b");
		if(anim)
		{
			anim.gameObject.SetActive(true);
			Owner.mNowAnimObj = anim.gameObject;
		}

		Owner.transform.position += new Vector3(0, 1f, 0);

		Vector3 scale = this.Owner.mScale + new Vector3(1f, 0, 1f);
		iTween.ScaleTo(Owner.gameObject, 
		               iTween.Hash(
						"x", scale.x,
						"y", scale.y,
						"z", scale.z,
						"time", 0.4f,
						"easetype", iTween.EaseType.easeOutElastic));


		switch(this.Owner.mEmCtg)
		{
			case ChrDefine.eEnemyCategory.MAN:
				StartCoroutine(CreateRangeEftKoro());
				break;
			case ChrDefine.eEnemyCategory.HUMAN:
				break;			
			case ChrDefine.eEnemyCategory.MONSTER:
			case ChrDefine.eEnemyCategory.MON_JAP:
			case ChrDefine.eEnemyCategory.MON_MAT:
			case ChrDefine.eEnemyCategory.MON_SCI:
			case ChrDefine.eEnemyCategory.MON_SOC:
			case ChrDefine.eEnemyCategory.MON_ENG:
				StartCoroutine(CreateRangeEftMonster());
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

	private IEnumerator CreateRangeEftKoro()
	{
		// The flag stays true from here until the tentacle effect is removed at the end.
		Owner.mFlgEnemyAtk = true;

		// The aim starts one unit forward (+z) of the owner and is flattened to the ground plane.
		Vector3 pos = Owner.transform.position + Vector3.forward;
		Vector3 vec = Owner.EnemyTarget.transform.position - pos;
		vec.y = 0f;
		vec.Normalize();
		
		// Vector3.Angle is unsigned (0..180), so the sign is taken from z to get a yaw about y: a
		// target along +z gives 90, along -z gives -90, and along -x gives 0.
		float ang = Vector3.Angle(Vector3.left, vec);
		if(vec.z < 0f)
		{
			ang = -ang;
		}
		Vector3 rot = new Vector3(0f, ang, 0f);
		
		AppParticleController cont = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0101_00","Joint", Vector3.forward, rot);
		
		Transform parent = null;
		while(!parent)
		{
			parent = GameObject.Find(cont.name).transform;
			yield return new WaitForEndOfFrame();
		}
		
		// Only the height is forced to EFT_CREATE_HEIGHT, so x and z keep the spawn position on
		// Joint.
		Vector3 p = parent.transform.position;
		p.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
		parent.transform.position = p;
		
		Transform tentacle = null;
		// The search waits frame by frame until the root01/target01 bone exists, because that bone
		// is what moves to stretch the tentacle.
		while(!tentacle)
		{
			Transform[] childlist = parent.GetComponentsInChildren<Transform>();
			foreach(Transform child in childlist)
			{
				Transform root = child.FindChild("root01/target01");
				if(root)
				{
					tentacle = root;
					break;
				}
				
			}
			yield return new WaitForEndOfFrame();
		}

		// The tentacle mesh's first material is tinted with the owner's effect_RGB colour, or
		// yellow if that lookup throws, and no mesh means no tint.
		Transform[] list = parent.GetComponentsInChildren<Transform>();
		SkinnedMeshRenderer mesh = null;
		foreach(Transform work in list)
		{
			Transform t = work.FindChild("eff_cm_shokushu00_b");
			if(t)
			{
				mesh = t.GetComponent<SkinnedMeshRenderer>();
				break;
			}
		}

		if(mesh)
		{
			Material mat = mesh.materials[0];
			if(mat)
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
				mat.SetColor("_TintColor", color);
			}
		}
		

		// The distance is measured once, and each frame the bone's local x moves that distance
		// times time/0.4: 8 units gives a shift of 4 at 0.2 s. The last frame can pass 0.4 s, so
		// the shift can slightly exceed the distance.
		float dis = Vector3.Distance(Owner.EnemyTarget.transform.position, tentacle.position);

		Vector3 startpos = tentacle.localPosition;
		float time = 0f;
		while(time < TENTACLE_STRETCH_TIME)
		{
			time += Time.deltaTime;
			
			Vector3 local = startpos;
			local.x -= dis * (time / TENTACLE_STRETCH_TIME);
			tentacle.localPosition = local;
			
			float length = Vector3.Distance(Owner.EnemyTarget.transform.position, tentacle.position);
			if(length <= SystemBase<BattleSystem>.Instance.mPlayerBaseScale)
			{				
				break;
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		// Damage is applied once, whether the tentacle reached the target or the stretch time ran
		// out.
		SystemBase<BattleSystem>.Instance.HitEnemyRangedAttack(Owner.EnemyTarget, Owner, 5);
		
		time = 0f;
		// The tentacle retracts by the bone's current distance from the owner over 0.3 s, moving
		// local x back in the positive direction.
		dis = Vector3.Distance(Owner.transform.position, tentacle.position);
		startpos = tentacle.localPosition;
		while(time < TENTACLE_SHORTEN_TIME)
		{
			time += Time.deltaTime;
			
			Vector3 local = startpos;
			local.x += dis * (time / TENTACLE_SHORTEN_TIME);
			tentacle.localPosition = local;
			
			yield return new WaitForEndOfFrame();
		}
		
		// The tentacle effect is removed by name with zero delay before the attack flag is
		// released.
		SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_0101_00",0f);

		Owner.mFlgEnemyAtk = false;

		yield break;
	}


	private IEnumerator CreateRangeEftHuman()
	{
		Owner.mFlgEnemyAtk = true;

		Vector3 offset = Vector3.forward * 1.7f;
		if(Owner.mAnimDir == "r_")
		{
			offset += Vector3.left;
		}
		else
		{
			offset += Vector3.right;
		}

		Vector3 pos = Owner.transform.position + offset;
		Vector3 vec = Owner.EnemyTarget.transform.position - pos - offset;
		vec.y = 0f;
		vec.Normalize();
		
		float ang = Vector3.Angle(Vector3.left, vec);
		if(vec.z < 0f)
		{
			ang = -ang;
		}
		Vector3 rot = new Vector3(0f, ang, 0f);

		int i = 0;
		
		while(i < 10)
		{
			i++;
			yield return new WaitForEndOfFrame();
		}

		AppParticleController flash = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0118_00","Joint", offset, Vector3.zero);
		
		Transform flashparent = null;
		while(!flashparent)
		{
			flashparent = GameObject.Find(flash.name).transform;
			yield return new WaitForEndOfFrame();
		}

		flashparent.localScale = Vector3.one;

		Vector3 p = flashparent.transform.position;
		p.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
		flashparent.transform.position = p;

		AppParticleController bullet = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0119_00","Infinite_NoFollow", offset, rot);
		
		Transform bparent = null;
		while(!bparent)
		{
			bparent = GameObject.Find(bullet.name).transform;
			yield return new WaitForEndOfFrame();
		}

		bparent.localScale = Vector3.one;

		bparent.transform.position = flashparent.transform.position;
		
		Transform line = null;
		while(!line)
		{
			Transform[] childlist = bparent.GetComponentsInChildren<Transform>();
			foreach(Transform child in childlist)
			{
				Transform root = child.FindChild("line00");
				if(root)
				{
					line = root.parent;
					break;
				}
				
			}
			yield return new WaitForEndOfFrame();
		}
		
		int framelimit = 10;
		
		float dis = Vector3.Distance(Owner.EnemyTarget.transform.position, line.position);
		dis = dis / framelimit;

		int frame = 0;
		while(frame < framelimit)
		{
			frame++;

			Vector3 local = line.localPosition;
			local.x -= dis;
			dis *= 1.02f;
			line.localPosition = local;
			
			float length = Vector3.Distance(Owner.EnemyTarget.transform.position, line.position);
			if(length <= SystemBase<BattleSystem>.Instance.mPlayerBaseScale)
			{				
				break;
			}

			yield return new WaitForEndOfFrame();
		}
		
		SystemBase<BattleSystem>.Instance.HitEnemyRangedAttack(Owner.EnemyTarget, Owner, 5);

		SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_0119_00",0f);

		Owner.mFlgEnemyAtk = false;

		yield break;
	}
	
	private IEnumerator CreateRangeEftMonster()
	{
		Owner.mFlgEnemyAtk = true;

		// The muzzle offset is 1.7 units forward plus one unit to the side chosen by mAnimDir: r_
		// shifts to -x, and l_ shifts to +x.
		Vector3 offset = Vector3.forward * 1.7f;
		if(Owner.mAnimDir == "r_")
		{
			offset += Vector3.left;
		}
		else
		{
			offset += Vector3.right;
		}
		
		Vector3 pos = Owner.transform.position + offset;
		Vector3 vec = Owner.EnemyTarget.transform.position - pos - offset;
		vec.y = 0f;
		vec.Normalize();		
		
		// This is a signed yaw, computed as in the tentacle attack, and it orients the bullet
		// toward the target.
		float ang = Vector3.Angle(Vector3.left, vec);
		if(vec.z < 0f)
		{
			ang = -ang;
		}
		Vector3 rot = new Vector3(0f, ang, 0f);
		
		int i = 0;
		
		// The shot waits ten frames before firing, so its lag behind the attack pose is a frame
		// count rather than a time.
		while(i < 10)
		{
			i++;
			yield return new WaitForEndOfFrame();
		}
		
		// The flash spawns on Joint at the offset with no rotation, then its scale is reset to one
		// and its height forced to EFT_CREATE_HEIGHT.
		AppParticleController flash = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0118_00","Joint", offset, Vector3.zero);
		
		Transform flashparent = null;
		while(!flashparent)
		{
			flashparent = GameObject.Find(flash.name).transform;
			yield return new WaitForEndOfFrame();
		}
		
		flashparent.localScale = Vector3.one;
		
		Vector3 p = flashparent.transform.position;
		p.y = SystemBase<BattleSystem>.Instance.EFT_CREATE_HEIGHT;
		flashparent.transform.position = p;
		
		// The bullet spawns with the target yaw, and is then reset to unit scale and moved onto
		// the flash's position.
		AppParticleController bullet = SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_0119_00","Infinite_NoFollow", offset, rot);
		
		Transform bparent = null;
		while(!bparent)
		{
			bparent = GameObject.Find(bullet.name).transform;
			yield return new WaitForEndOfFrame();
		}
		
		bparent.localScale = Vector3.one;
		
		bparent.transform.position = flashparent.transform.position;
		
		Transform line = null;
		// The moving part is the parent of the line00 child, found by a per-frame search.
		while(!line)
		{
			Transform[] childlist = bparent.GetComponentsInChildren<Transform>();
			foreach(Transform child in childlist)
			{
				Transform root = child.FindChild("line00");
				if(root)
				{
					line = root.parent;
					break;
				}
				
			}
			yield return new WaitForEndOfFrame();
		}
		
		// For at most 10 frames, the line moves along local -x by a step that starts at a tenth of
		// the initial distance and grows 2% per frame. For 10 units the steps are 1, 1.02 and
		// 1.0404 and so on, totalling about 10.95, and the loop ends early once within
		// mPlayerBaseScale.
		int framelimit = 10;
		
		float dis = Vector3.Distance(Owner.EnemyTarget.transform.position, line.position);
		dis = dis / framelimit;
		
		int frame = 0;
		while(frame < framelimit)
		{
			frame++;
			
			Vector3 local = line.localPosition;
			local.x -= dis;
			dis *= 1.02f;
			line.localPosition = local;
			
			float length = Vector3.Distance(Owner.EnemyTarget.transform.position, line.position);
			if(length <= SystemBase<BattleSystem>.Instance.mPlayerBaseScale)
			{				
				break;
			}
			
			yield return new WaitForEndOfFrame();
		}		

		// The hit lands once the loop ends, either on arrival or after the tenth frame.
		SystemBase<BattleSystem>.Instance.HitEnemyRangedAttack(Owner.EnemyTarget, Owner, 5);
		
		SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_0119_00",0f);

		Owner.mFlgEnemyAtk = false;

		yield break;
	}
}
