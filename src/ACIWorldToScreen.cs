/*
 * Keeps a UI object over a world-space object. Each frame Update projects the target through
 * target_camera into viewport space and back through the UI camera for this object's layer, then
 * places this object there plus offsetposition. Child widgets are switched off while the target is
 * outside the view. If the target or its camera is gone while view is set, ActionOfOut runs once.
 * In and Out wait for isTrigger, then set view between preAction and postAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ワールド座標のオブジェクトにUIを追従させる
/// </summary>
class ACIWorldToScreen : ActionCoroutineInprementBase<ACIWorldToScreen>
{
	public bool view;
	public bool noDestroy;
	public GameObject target;
	public Vector3 offsetposition;
	public float fixityheight;
	public float heightratio;
	public bool useratio;

	Camera realTargetCamera;
	System.Func<Camera> funcTargetCamera;
	Camera mUICam;
	Vector3 mCamOffset;
	bool mVisible = true;
	IEnumerator mOutRoutine;

	protected override IEnumerator ActionOfWait()
	{
		yield break;
	}

	protected override IEnumerator ActionOfReset()
	{
		yield break;
	}

	/// <summary>
	/// 追従対象を映すカメラ
	/// </summary>
	public Camera target_camera
	{
		// A fixed camera wins over the camera function; with neither, null is returned and Update
		// stops following.
		get
		{
			if (realTargetCamera != null)
				return realTargetCamera;
			if (funcTargetCamera != null)
				return funcTargetCamera();
			return null;
		}
		set
		{
			realTargetCamera = value;
			funcTargetCamera = null;
		}
	}

	public System.Action<Vector3> synchronize { get; set; }

	void Awake()
	{
		// The default moves this object's local position; setSynchronizeMethod replaces it.
		synchronize = delegate(Vector3 val) {
			transform.localPosition = val;
		};
		mUICam = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	void OnDisable()
	{
		if (mOutRoutine != null)
		{
			StopCoroutine(mOutRoutine);
			mOutRoutine = null;
		}
	}

	IEnumerator RunOut()
	{
		// Steps ActionOfOut by hand and clears mOutRoutine when done, so Update can start another
		// run only after this one ends.
		IEnumerator e = ActionOfOut();
		while (e.MoveNext())
			yield return e.Current;
		mOutRoutine = null;
	}

	protected override IEnumerator ActionOfIn()
	{
		while (!isTrigger())
			yield return false;
		preAction();
		view = true;
		postAction();
		yield break;
	}

	protected override IEnumerator ActionOfOut()
	{
		while (!isTrigger())
			yield return false;
		preAction();
		view = false;
		postAction();
		yield break;
	}

	void Update()
	{
		if (target != null && target_camera != null)
		{
			Vector3 worldpos = target.transform.position;
			// The camera offset is turned into the frame facing from the target toward the camera,
			// and is applied only when some component is positive.
			if (mCamOffset.x > 0f || mCamOffset.y > 0f || mCamOffset.z > 0f)
			{
				Quaternion look = Quaternion.LookRotation(target_camera.transform.position - worldpos);
				worldpos += look * mCamOffset;
			}
			Vector3 viewpos = target_camera.WorldToViewportPoint(worldpos);
			// Widgets are visible only when the target is in view and a UI camera was
			// found.
			bool isVisible = (viewpos.z > 0f && viewpos.x > 0f && viewpos.x < 1f && viewpos.y > 0f && viewpos.y < 1f) && mUICam != null;
			// Widgets are enabled or disabled only when visibility changes, not every frame.
			if (mVisible != isVisible)
			{
				mVisible = isVisible;
				foreach (UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>())
				{
					widget.enabled = mVisible;
				}
			}
			if (mVisible)
			{
				// Viewport coordinates map straight into the UI camera's world space; z is
				// flattened to 0.
				viewpos = mUICam.ViewportToWorldPoint(viewpos);
				viewpos.z = 0f;
				transform.position = viewpos + offsetposition;
			}
		}
		else if (view && mOutRoutine == null)
		{
			mOutRoutine = RunOut();
			StartCoroutine(mOutRoutine);
		}
	}

	public ACIWorldToScreen setTargetObject(GameObject obj)
	{
		target = obj;
		return this;
	}

	public ACIWorldToScreen setOffsetPosition(Vector3 pos)
	{
		offsetposition = pos;
		return this;
	}

	public ACIWorldToScreen setTargetCamera(Camera cm)
	{
		funcTargetCamera = null;
		realTargetCamera = cm;
		return this;
	}

	public ACIWorldToScreen setTargetCamera(System.Func<Camera> cm)
	{
		funcTargetCamera = cm;
		realTargetCamera = null;
		return this;
	}

	public ACIWorldToScreen setNoDestroy(bool bl)
	{
		noDestroy = bl;
		return this;
	}

	public ACIWorldToScreen setSynchronizeMethod(System.Action<Vector3> m)
	{
		synchronize = m;
		return this;
	}

	public ACIWorldToScreen setFixityHeight(int height)
	{
		// A height of 0 returns null and changes nothing; otherwise, for example, 640 on a
		// 1280-pixel screen gives a ratio of 0.5.
		if (height == 0)
			return null;
		useratio = true;
		fixityheight = height;
		heightratio = fixityheight / Screen.height;
		return this;
	}

	public ACIWorldToScreen setCamOffset(Vector3 ofs)
	{
		mCamOffset = ofs;
		return this;
	}
}
