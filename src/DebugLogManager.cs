/*
 * Lets the Inspector edit one DebugLog entry at a time: the public fields mirror the entry picked
 * by changeIdx, and Update compares them with that entry each frame. Toggling edit loads the entry
 * and turns the windows' temporary display on or off through SetWindowAllDispTmpEnable. Changed
 * values are written back through the DebugLog setters and then read again. OnGUI draws every log
 * window, plus a titled box at the entry's getWinRect rectangle while a hidden entry is being
 * edited.
 */
using UnityEngine;

public class DebugLogManager : MonoBehaviour {
	// ┌出力チャネル┐
	private bool oldEdit;
	private int oldIdx;
	private DebugLog Logdisplay;

	[Header("<< Debuglog 操作 >>")]
	public bool edit;
	public int changeIdx;
	public string Title = string.Empty;
	public float Width;
	public int Row;
	public bool Disp;
	public bool Wrn;
	public bool Err;


	void getDebuglog(bool tmp = false){
		Logdisplay = DebugLog.GetIndex(changeIdx);
		Title = Logdisplay.vTitle;
		Width = Logdisplay.vWidth;
		Row = Logdisplay.vRowMax;
		Wrn = Logdisplay.isWrn;
		Err = Logdisplay.isErr;
		// With tmp, Disp takes the entry's getDispTmp value, which is also written back through
		// SetDispInspector.
		if (tmp) {
			bool d = Logdisplay.getDispTmp ();
			DebugLog.SetDispInspector (Logdisplay.getId(), d, Wrn, Err);
			Disp = d;
		} else {
			Disp = Logdisplay.isDisp;	
		}
		oldIdx = changeIdx;
	}
	bool tstDebuglog(){
		bool isChanged = false;
		if (Disp != Logdisplay.isDisp) {isChanged = true;}
		if (Wrn != Logdisplay.isWrn) {isChanged = true;}
		if (Err != Logdisplay.isErr) {isChanged = true;}
		if (Width != Logdisplay.vWidth) {isChanged = true;}
		if (Row != Logdisplay.vRowMax) {isChanged = true;}
		return isChanged;
	}

	public static DebugLogManager Instance;
	void Awake(){
		Instance = this;
		changeIdx = 0;
		Logdisplay = null;
		Debug.InitLogWindow (1000, false);
		getDebuglog ();
		oldEdit = edit;
	}
	void Update () {
		if (oldEdit != edit) {
			oldEdit = edit;
			if (edit) {
				getDebuglog ();
				DebugLog.SetWindowAllDispTmpEnable (false);
			} else {
				Logdisplay.updateDispTmp ();
				DebugLog.SetWindowAllDispTmpEnable (true);
			}
		}
		if (edit) {
			if (oldIdx != changeIdx) {
				Logdisplay.updateDispTmp ();
				Logdisplay.isDisp = false;
				getDebuglog (true);
			}
			if (tstDebuglog ()) {
				DebugLog.SetDispInspector (Logdisplay.getId(), Disp, Wrn, Err);
				DebugLog.SetWidthRowInspector (Logdisplay.getId(), Width, Row);
				// Re-reading brings the fields in line with what the entry now holds, so the same
				// change is not pushed again next frame.
				getDebuglog ();
				Logdisplay.UpdateWindow ();
			}
		} else {
			if(oldIdx != changeIdx){
				getDebuglog (true);
			}
		}
	}

	void OnValidate () {
		if (DebugLog.Count() > 0 && Logdisplay != null) {
			changeIdx = Mathf.Clamp (changeIdx, 0, DebugLog.Count () - 1);
			Width = Mathf.Clamp (Width, DebugLog.vWindowW, 1024f);
			Row = Mathf.Clamp (Row, 1, 1024);
		}
	}
	void OnGUI () {
		DebugLog.GuiLogWindowAll ();
		if (edit && Logdisplay != null && Logdisplay.getValid () 
			&& !Logdisplay.isDisp) {
			GUI.Box (Logdisplay.getWinRect (), Logdisplay.vTitle);	
		}
	}

}
