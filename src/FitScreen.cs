/*
 * Sizes UI parts to the screen. The base class waits for a child UISprite's UIWidget, then sets
 * that widget and a child BoxCollider to the screen size once. The Height and Width subclasses
 * keep the widget's current width or height and take the other side from the screen. The
 * BoxCollider subclass waits only for a collider and resizes it again every
 * LoaderSetting.sync_screen_size_interval seconds.
 */
using UnityEngine;
using System.Collections;


public class NGUIUtil_FitScreen : MonoBehaviour {

	protected BoxCollider coll;
	protected UISprite sprite;
	protected UIWidget widget;

	void Awake () {
		StartCoroutine(Initiaize());
	}
	protected virtual IEnumerator Initiaize(){
		// The check is always true, so the loop ends only on success or after 20 passes; each pass
		// waits one frame, and on failure also 0.1 seconds.
		var loop = new TryLoop(20).setMethod( () => {
			return true;
		});
		while( loop.Next() ){
			yield return false;
			coll = gameObject.GetComponentInChildren<BoxCollider> ();
			sprite = gameObject.GetComponentInChildren<UISprite> ();
			if( sprite != null ) 
				widget = sprite.GetComponent<UIWidget>();
			if( widget != null ) 
				break;
			yield return new WaitForSeconds ( 0.1f );
		}
		StartCoroutine(OnChange());
	}
	protected virtual IEnumerator OnChange(){
		// Runs a single pass, because yield break ends the coroutine after the first resize.
		while (true) {
			Vector3 screen = new Vector3 (getWitdh (), getHeight (), 1);
			if (coll != null) {
				coll.size = screen;
			}
			if (widget != null) {
				widget.width = (int)(screen.x);
				widget.height = (int)(screen.y);
			}
			yield break;
		}
	}

	protected virtual float getWitdh(){
		return Screen.width;
	}
	protected virtual float getHeight(){
		return Screen.height;
	}

}

public class NGUIUtil_FitScreenHeight : NGUIUtil_FitScreen {

	protected override float getWitdh(){
		return widget.width;
	}
	protected override float getHeight(){
		return Screen.height;
	}

}
public class NGUIUtil_FitScreenWidth : NGUIUtil_FitScreen {

	protected override float getWitdh(){
		return Screen.width;
	}
	protected override float getHeight(){
		return widget.height;
	}

}
public class NGUIUtil_FitScreen_BoxCollider : NGUIUtil_FitScreen {

	protected override IEnumerator Initiaize(){
		var loop = new TryLoop(20).setMethod( () => {
			return true;
		});
		while( loop.Next() ){
			yield return false;
			coll = gameObject.GetComponentInChildren<BoxCollider> ();
			if( coll != null ) 
				break;
			yield return new WaitForSeconds ( 0.1f );
		}
		StartCoroutine(OnChange());
	}
	protected override IEnumerator OnChange(){
		while (true) {
			Vector3 screen = new Vector3 (getWitdh (), getHeight (), 1);
			if (coll != null) {
				coll.size = screen;
			}
			yield return new WaitForSeconds ( LoaderSetting.sync_screen_size_interval );
		}
	}
}
