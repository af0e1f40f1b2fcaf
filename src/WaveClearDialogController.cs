/*
 * A dialog that records itself as the static instance and hides itself in Awake, so Update does
 * not run until ReqInAnim shows it. Update then hides it again once its Animation stops playing.
 */
using UnityEngine;

public class WaveClearDialogController : MonoBehaviour {

	public Animation mAnim;

	private static WaveClearDialogController mInstance;
	public static WaveClearDialogController getInstance() {
		return mInstance;
	}

	// Use this for initialization
	void Awake () {
		mInstance = this;
		mAnim = gameObject.GetComponent<Animation>();
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(!mAnim.isPlaying) {
			gameObject.SetActive(false);
		}
	}
	void Start () {
	}

	public void OnClick() {
	}

	public void ReqInAnim() {
		gameObject.SetActive(true);
	}
}
