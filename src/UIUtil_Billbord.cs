/*
 * Turns this object toward a camera found under its root transform, re-aiming every 0.01 seconds.
 * The camera lookup and the start of that loop are queued in Start rather than run at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ターゲットのカメラ方向を向く
/// </summary>
public class UIUtil_Billbord : MonoBehaviour
{
	/// <summary>
	/// ターゲットカメラ
	/// </summary>
	public Camera targetCamera;

	void Start ()
	{
		System.Action act = delegate() {
			targetCamera = LoadUri.getRootTransform(transform).GetComponentInChildren<Camera>();

			StartCoroutine(Reposition());
		};
		QueboxCollection.Que.Add(new QueEntity_Default(act), 0f, true);
	}

	IEnumerator Reposition()
	{
		while (true) {
			transform.LookAt(targetCamera.transform.position);
			yield return new WaitForSeconds(0.01f);
		}
	}

}
