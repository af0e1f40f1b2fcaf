using UnityEngine;
using System;

/// <summary>
/// The battle's number pop-ups (damage, heal, power) over a character, seen through the
/// battle camera. The label is named "&lt;owner&gt;_dmg_label". VALVORIAAppLabeling registers its
/// own label prefab.
/// </summary>
public class AppLabeling : Labeling
{
	public enum BouceType
	{
		Damage = 0,
		Heal = 1,
		Enemy_Damage,
		Power_Spirit,
		Power_Skill,
		Power_Body,
	}

	public new static GameObject effect_layerObject;
	public new static GameObject effect_labelObject;

	public BouceType mType;

	public static AppLabeling View(GameObject obj, string text, BouceType type, Func<Camera> getCamera)
	{
		AppLabeling label = Create<AppLabeling>(effect_labelObject, effect_layerObject, obj, text, obj.name + "_dmg_label");
		if (label != null)
		{
			label.mType = type;
			label.mGetCamera = getCamera;
			label.Follow();
		}
		return label;
	}
}
