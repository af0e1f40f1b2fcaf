/*
 * Base for camera rigs. Each instance registers itself by name with CameraController on Awake,
 * runs its Initialize hook and unregisters when destroyed. Activate drives a fixed sequence of
 * reparenting, target, style and activation through virtual hooks that subclasses fill in.
 * LateUpdate calls the attach hooks only while viewing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カメラ制御のベースクラス
/// </summary>
public abstract class ICameraEntity : MonoBehaviour{
	
	private GameObject tmp{ get; set; }
	public void setTmp(GameObject t){lock(tmp){tmp = t;}}
	public GameObject getTmp(){lock(tmp){return tmp;}}
	
	public GameObject focusObject;
	public GameObject root;
	public GameObject rootanchor;
	public GameObject anchor;
	public GameObject target;

	public GameObject parentAnchor;

	public Camera camera;
	public bool viewing;

	public CameraSetting setting;

	private void Awake(){
		// Starts the temporary target as this object, so getTmp has a value before any target is
		// set.
		tmp = gameObject;
		CameraController.Add(this);

		Initialize();
	}

	/// <summary>
	/// 終了.
	/// </summary>
	protected virtual void OnDestroy(){
		CameraController.Remove(this);
	}

	private void LateUpdate(){
		if(viewing){
			attachRootTransform();
			attachAnchorTransform();
		}
	}

	/// <param name="s">S.</param>
	public virtual ICameraEntity setStyle(CameraSetting s){
		this.setting = s;
		executeStyle();
		return this;
	}
	
	/// <param name="b">If set to <c>true</c> b.</param>
	public virtual ICameraEntity setCameraActive(bool b){
		camera.enabled = b;
		viewing = b;
		
		return this;
	}
	
	public virtual ICameraEntity changeParentAnchor(GameObject newParent){
		GameObject a;
		
		if(parentAnchor != null){
			// Undoes the previous reparenting by moving the chosen handle one level up.
			a = !parentAnchor.Equals(target)
				? target
					: anchor;
			
			a.transform.parent = a.transform.parent.parent;
		}
		
		a = !newParent.Equals(target)
			? target
				:anchor;
		
		a.transform.parent = newParent.transform;
		
		parentAnchor = newParent;
		
		return this;
	}
	
	/// <param name="t">T.</param>
	/// <param name="s">S.</param>
	public virtual void Activate(GameObject t, CameraSetting s){
		// Passing target makes changeParentAnchor move anchor under target; setStyle runs before
		// setCameraActive, so the later tween has a setting to read.
		changeParentAnchor(target);
		setCameraTarget(t);
		setStyle(s);
		setCameraActive(true);
	}
	
	protected virtual void attachRootTransform(){}
	
	protected virtual void attachAnchorTransform(){}
	
	protected virtual ICameraEntity Initialize(){return this;}
	
	public virtual ICameraEntity setCameraTarget(GameObject t){return this;}
	
	protected virtual void executeStyle(){
	}
}
