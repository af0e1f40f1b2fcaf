using UnityEngine;
using System;

/// <summary>
/// A text pop-up over a character: a copy of the label prefab (effect_labelObject) placed on the
/// UI layer (effect_layerObject) at the owner's screen position, rising and then removed.
/// VALVORIALabeling registers the prefab.
/// </summary>
public class Labeling : MonoBehaviour
{
	public static GameObject effect_layerObject;
	public static GameObject effect_labelObject;

	public float mLifeTime = 1.0f;
	public float mRise = 40.0f;

	protected GameObject mOwner;
	protected Func<Camera> mGetCamera;
	protected float mTime;

	/// <summary>Shows value over owner in the label style stylename (the label's name).</summary>
	public static Labeling View<T>(GameObject owner, T value, string stylename)
	{
		Labeling label = Create<Labeling>(effect_labelObject, effect_layerObject, owner, value.ToString(), stylename);
		return label;
	}

	/// <summary>Forgets the label prefab (the quest scene is left).</summary>
	public static void Reset()
	{
		effect_layerObject = null;
		effect_labelObject = null;
	}

	protected static T Create<T>(GameObject prefab, GameObject layer, GameObject owner, string text, string name) where T : Labeling
	{
		if (prefab == null || layer == null)
		{
			Debug.LogWarning("Labeling: no label prefab for {0}", name);
			return null;
		}
		GameObject obj = FactoryPrefab.Create(prefab, layer.transform, name, true);
		UILabel label = obj.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = text;
		}
		T labeling = obj.AddComponent<T>();
		labeling.mOwner = owner;
		labeling.Follow();
		return labeling;
	}

	void Update()
	{
		mTime += Time.deltaTime;
		if (mTime >= mLifeTime || mOwner == null)
		{
			Destroy(gameObject);
			return;
		}
		Follow();
	}

	/// <summary>Keeps the label over its owner, risen by how far its life has run.</summary>
	protected void Follow()
	{
		Camera cam = mGetCamera != null ? mGetCamera() : Camera.main;
		Camera ui = NGUITools.FindCameraForLayer(gameObject.layer);
		if (cam == null || ui == null || mOwner == null)
		{
			return;
		}
		Vector3 screen = cam.WorldToScreenPoint(mOwner.transform.position);
		screen.y += mRise * (mTime / mLifeTime);
		screen.z = 0f;
		transform.position = ui.ScreenToWorldPoint(screen);
	}
}
