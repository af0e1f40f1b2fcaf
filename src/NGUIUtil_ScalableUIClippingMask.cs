/*
 * Each frame, sets the UIPanel's clip region width and height to the screen size minus the offsets
 * while keeping its center, and skips the update while either size is not positive.
 */
using UnityEngine;

public class NGUIUtil_ScalableUIClippingMask : MonoBehaviour {
	public int offsetHight = 0;
	public int offsetWidth = 0;

	private UIPanel instance;


	public int sizeh {
		get {
			return Screen.height - offsetHight;
		}
	}
	public int sizew {
		get {
			return Screen.width - offsetWidth;
		}
	}


	void Awake () {
		instance = GetComponent<UIPanel> ();
	}
	void Update () {
		OnChange ();
	}

	void OnChange (){
		if (instance != null && sizeh > 0 && sizew > 0) {
			instance.baseClipRegion = new Vector4 (instance.baseClipRegion.x, instance.baseClipRegion.y, sizew, sizeh);
		}
	}
}
