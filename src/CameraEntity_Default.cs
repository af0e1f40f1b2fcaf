/*
 * Implements the default camera rig. On initialization it finds or adds a Camera, builds a chain
 * of root, rootanchor, target and anchor objects, and keeps the camera disabled until it is
 * activated. While the base class reports viewing, each late update copies the focus object's
 * local pose onto root, turns anchor toward target and puts the camera at anchor. Style changes
 * and activation move parts of the rig with tweens that last the setting's camera_move_time, so a
 * setting must be assigned before either one runs.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// カメラ制御のデフォルトの情報を持つクラス
/// </summary>
public class CameraEntity_Default : ICameraEntity{

	/// <summary>
	/// 終了処理
	/// </summary>
	protected override void OnDestroy(){
		if(anchor != null){
			Destroy(anchor);
		}
		if(target != null){
			Destroy(target);
		}
		base.OnDestroy();
	}

	protected override void attachRootTransform(){
		// Assigns the temporary object to focusObject and goes on only when Unity's object-to-bool
		// conversion treats it as alive, so root follows it every frame.
		if(focusObject = getTmp()){
			root.transform.localPosition = focusObject.transform.localPosition;
			root.transform.localRotation = focusObject.transform.localRotation;
		}
		base.attachRootTransform();
	}
	protected override void attachAnchorTransform(){
		// Uses world positions, so anchor faces target wherever the rig is parented.
		anchor.transform.localRotation = lookRotation(target, anchor);
		camera.transform.position = anchor.transform.position;
		camera.transform.localRotation = anchor.transform.localRotation;

		base.attachAnchorTransform();
	}

	private static float hundle_size = 5.0f;
	/// <param name="parent">Parent.</param>
	private GameObject createCameraAnchor(GameObject parent, string index, bool create_primitive){
		GameObject anchor;
		if(create_primitive){
			anchor = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			anchor.GetComponent<SphereCollider>().radius = hundle_size;
		}
		else{
			anchor = new GameObject();
		}

		anchor = FactoryPrefab.Initialize(anchor, null, parent.transform, string.Format("hundl:{0}@{1}", index, transform.name), true);

		return anchor;
	}

	protected override ICameraEntity Initialize(){

		camera = GetComponentInChildren<Camera>();
		if(camera == null){
			camera = gameObject.AddComponent<Camera>();
		}

		// root sits beside this object under its parent, and the other handles nest below it:
		// rootanchor under root, with target and anchor as siblings under rootanchor.
		root = createCameraAnchor(transform.parent.gameObject, "root", false);
		rootanchor = createCameraAnchor(root, "rootanchor", true);

		target = createCameraAnchor(rootanchor, "target", true);
		anchor = createCameraAnchor(rootanchor, "anchor", true);

		camera.enabled = false;

		viewing = false;

		return base.Initialize();
	}

	public override ICameraEntity setCameraTarget(GameObject t){
		if(t == null){
			Debug.Log("missing!  ************* \ncamera target gameobject is not found... \n{0}", t);
		}
		setTmp(t);
		return base.setCameraTarget(t);
	}

	/// <param name="b">If set to <c>true</c> b.</param>
	public override ICameraEntity setCameraActive(bool b){

		Action move_next_after =()=>{
			focusObject = getTmp();
		};
		// The focus switches to the new target only after the move time ends, so root slides there
		// instead of jumping.
		forPlayMovePosition(root,getTmp().transform.localPosition, move_next_after);

		return base.setCameraActive(b);
	}
	
	/// <summary>
	/// カメラのスタイルを練り込む.
	/// </summary>
	/// <param name="moveTarget">移動対象.</param>
	/// <param name="toPosition">To position.</param>
	/// <param name="callback">Callback.</param>
	public void forPlayMovePosition(GameObject moveTarget, Vector3 toPosition, Action callback){
		StartCoroutine(Play(moveTarget, toPosition, Enable, callback));
	}

	private IEnumerator Play(GameObject t, Vector3 toposition, Func<GameObject,Vector3,NGUIUtil_TweenController.Setting> getSetting, Action callback){
		NGUIUtil_TweenController.Begin(getSetting(t,toposition),string.Empty);
		// Waits as long as the tween runs before calling back.
		yield return new WaitForSeconds((float)setting.camera_move_time);
		callback();
	}
	
	private NGUIUtil_TweenController.Setting Enable(GameObject t, Vector3 p){
		return DialogController.Get(new DialogController.DialogSetting{
			target = t
			,tween_scale = Vector3.one
			,tween_alpha = 1.0f
			,pos = p
			,tween_movetime = (float)setting.camera_move_time
			,tween_type = ILoadJsonsUserConverter.ParseTweeneri(setting.camera_move_easetype)
		});
	}

	private Quaternion lookRotation(GameObject targetObject, GameObject anchorObject){
		Vector3 look = targetObject.transform.position - anchorObject.transform.position;
		return Quaternion.LookRotation(look);
	}

	protected override void executeStyle(){
		Camera cam = camera;
		MyRefretion.convertRefrection<Camera, CameraSetting>(ref cam, setting);

		// Both tweens start together and run in parallel, each for the same move time.
		forPlayMovePosition(rootanchor, ILoadJsonsUserConverter.ParseVector3(setting.rootanchor_localPosition), ()=>{});
		forPlayMovePosition(anchor, ILoadJsonsUserConverter.ParseVector3(setting.anchor_localPosition), ()=>{});

		base.executeStyle();
	}
}
