using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates and removes the battle's particle effects. An effect is an object named after the
/// effect, its owner and its place (callers find it by that name at once) that carries an
/// AppParticleController; the effect prefab itself loads from the effect bundle into it.
/// Modes: "Joint"/"Joint2" ride on the owner and end when their particles end, "Infinite" rides
/// on the owner until removed, "Infinite_NoFollow" stays where it was made until removed.
/// </summary>
public class EffectControlSystem : SystemBase<EffectControlSystem>
{
	private List<AppParticleController> mEftList = new List<AppParticleController>();

	public AppParticleController CreateEft(GameObject owner, string name, string mode)
	{
		return CreateEft(owner, owner, name, mode, Vector3.zero, Vector3.zero);
	}

	public AppParticleController CreateEft(GameObject owner, string name, string mode, Vector3 offset)
	{
		return CreateEft(owner, owner, name, mode, offset, Vector3.zero);
	}

	public AppParticleController CreateEft(GameObject owner, string name, string mode, Vector3 offset, Vector3 rot)
	{
		return CreateEft(owner, owner, name, mode, offset, rot);
	}

	/// <summary>An effect of owner placed on joint (a part of the owner).</summary>
	public AppParticleController CreateEft(GameObject owner, GameObject joint, string name, string mode)
	{
		return CreateEft(owner, joint, name, mode, Vector3.zero, Vector3.zero);
	}

	private AppParticleController CreateEft(GameObject owner, GameObject joint, string name, string mode, Vector3 offset, Vector3 rot)
	{
		bool follow = mode != "Infinite_NoFollow";
		Transform parent = joint != null ? joint.transform : null;
		// Named after the effect, its owner and the part it sits on, e.g.
		// "[owner@eff_ga_0000_00@GetCard_Normal@target@GetCard_Normal]".
		GameObject obj = new GameObject(string.Format("[owner@{0}@{1}@target@{2}]", name,
			owner != null ? owner.name : string.Empty, parent != null ? parent.name : string.Empty));
		if (follow && parent != null)
		{
			obj.transform.parent = parent;
			obj.transform.localPosition = offset;
			obj.transform.localRotation = Quaternion.Euler(rot);
			obj.transform.localScale = Vector3.one;
		}
		else
		{
			obj.transform.parent = transform;
			obj.transform.position = (parent != null ? parent.position : Vector3.zero) + offset;
			obj.transform.rotation = Quaternion.Euler(rot);
		}

		AppParticleController cont = obj.AddComponent<AppParticleController>();
		cont.mOwner = owner;
		cont.mEftName = name;
		cont.mIsInfinite = mode.StartsWith("Infinite");
		mEftList.Add(cont);
		cont.StartCoroutine(cont.Load(LoaderSetting.effect_asset, name));
		return cont;
	}

	/// <summary>Removes owner's effects of that name after time seconds.</summary>
	public void RemoveEft(GameObject owner, string name, float time = 0f)
	{
		Remove(c => c.mOwner == owner && c.mEftName == name, time);
	}

	/// <summary>Removes every effect of that name after time seconds.</summary>
	public void RemoveEft(string name, float time)
	{
		Remove(c => c.mEftName == name, time);
	}

	public void AllRemoveEft()
	{
		Remove(c => true, 0f);
	}

	private void Remove(System.Predicate<AppParticleController> match, float time)
	{
		mEftList.RemoveAll(c => c == null);
		foreach (var c in mEftList.FindAll(match))
		{
			Destroy(c.gameObject, time);
			mEftList.Remove(c);
		}
	}
}
