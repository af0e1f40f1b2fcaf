/*
 * Public handlers that spawn effects on character joints. CreateDeadEft also picks a sound from
 * boss status or tag. CreateBreakImpactFlash targets the first player character, not the object
 * holding this component.
 */
using UnityEngine;

public class AnimEventCallback : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void CreateFootSandEft(string str)
	{
	}

	/// <summary>
	/// If the root joint is missing, the method logs an error and returns before any sound or
	/// effect.
	/// </summary>
	public void CreateDeadEft()
	{
		Transform transform = base.gameObject.transform.Find(ChrDefine.GetJointPath("root"));
		if (transform == null)
		{
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}
		AppCharacter component = base.gameObject.GetComponent<AppCharacter>();
		// Without an AppCharacter no sound plays, but the effect still spawns. Boss status is
		// checked before tags, so a boss tagged "Enemys" gets se_Dead2. Other tags get no sound.
		if (component != null)
		{
			if (component.IsBoss)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Dead2", null);
			}
			else if (base.gameObject.tag == "Enemys")
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Dead1", null);
			}
			else if (base.gameObject.tag == "Players")
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Down", null);
			}
		}
		SystemBase<EffectControlSystem>.Instance.CreateEft(base.gameObject, transform.gameObject, "eff_cm_0200_00", "Joint");
	}

	public void CreateDownSandEft()
	{
		// Same root-joint lookup as CreateDeadEft; a missing joint means no effect.
		Transform transform = base.gameObject.transform.Find(ChrDefine.GetJointPath("root"));
		if (transform == null)
		{
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}
		SystemBase<EffectControlSystem>.Instance.CreateEft(base.gameObject, transform.gameObject, "eff_cm_1002_00", "Joint");
	}

	public void CreateBreakImpactFlash()
	{
		// The lookup uses PlChr1_Ctrl's breast joint, regardless of which object this component is
		// on.
		Transform transform = SystemBase<BattleSystem>.Instance.PlChr1_Ctrl.gameObject.transform.Find(ChrDefine.GetJointPath("breast"));
		if (transform == null)
		{
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}
		SystemBase<EffectControlSystem>.Instance.CreateEft(SystemBase<BattleSystem>.Instance.PlChr1_Ctrl.gameObject, transform.gameObject, "eff_cm_0112_00", "Follow_4Second");
	}
}
