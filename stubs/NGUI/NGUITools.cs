// Stand-in for NGUI: NGUITools helpers (activation, layers, finding the camera for a layer, playing a UI sound).
using UnityEngine;

public static class NGUITools
{
	// Activates or deactivates the object.
	static public void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// Activates or deactivates each child of the object, leaving the object itself as it is.
	static public void SetActiveChildren(GameObject go, bool state)
	{
		if (go == null) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) t.GetChild(i).gameObject.SetActive(state);
	}

	static public bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	static public bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	// The component T on the object or the nearest of its parents.
	static public T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// The camera that draws the layer: first an enabled one on that layer whose culling mask has it,
	// then any enabled one whose culling mask has it.
	static public Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera[] cameras = Object.FindObjectsOfType<Camera>();
		foreach (Camera cam in cameras)
		{
			if (cam.enabled && cam.gameObject.layer == layer && (cam.cullingMask & mask) != 0) return cam;
		}
		foreach (Camera cam in cameras)
		{
			if (cam.enabled && (cam.cullingMask & mask) != 0) return cam;
		}
		return null;
	}

	// Puts the object and everything under it on the layer.
	static public void SetLayer(GameObject go, int layer)
	{
		if (go == null) return;
		go.layer = layer;
		SetChildLayer(go.transform, layer);
	}

	// Puts everything under t (not t itself) on the layer.
	static public void SetChildLayer(Transform t, int layer)
	{
		if (t == null) return;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}

	// Plays the clip once through an AudioSource on the scene's AudioListener object.
	static public AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null || volume <= 0.01f) return null;
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		if (listener == null) return null;
		AudioSource source = listener.GetComponent<AudioSource>();
		if (source == null) source = listener.gameObject.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}
}
