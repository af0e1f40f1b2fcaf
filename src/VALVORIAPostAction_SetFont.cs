/*
 * On Start, gives every child UILabel without a font the default font, inactive labels included,
 * then removes itself so it runs once.
 */
using UnityEngine;

public class VALVORIAPostAction_SetFont : MonoBehaviour {

	// Use this for initialization
	void Start () {
		foreach(UILabel l in gameObject.GetComponentsInChildren<UILabel>(true)) {
			if(l.ambigiousFont == null) {
				l.ambigiousFont = LoaderSetting.instance.getDefaultFont;
			}
		}
		Destroy(this);
	}
}
