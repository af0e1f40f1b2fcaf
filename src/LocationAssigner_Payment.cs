using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Opens the login-error dialog. The chosen button leads either to a fresh boot or to a new login
/// check.
/// </summary>
public class ErrorLocation : LocationDefault<ErrorLocation> {
    public override string AutoComponentName() {
        return null;
    }

    public override void setMessageTable() { }

    /// <summary>
    /// NETWORKERROR offers one submit button that restarts at LLState_BootFrame. Every other type
    /// offers yes, which goes to LLState_LoginCheck, and no, which goes to LLState_BootFrame.
    /// </summary>
    public void createDialog(LLState_LoginError.Viewtype type) {
        string[] em;
        switch(type) {
            case LLState_LoginError.Viewtype.NETWORKERROR:
                em = getmessage_message_networkerror();
                DialogController.setActive(new string[] { em[0], em[1] }, 
                     new Dictionary<DialogController.selector, DialogController.Customize>{
                        {
                            DialogController.selector.submit, new DialogController.Customize() {
                                text = em[3],
                                action = () => {
                                    // The next state is set before the dialog is hidden, and both
                                    // steps run in the same button action.
                                    BackGroundFrame.next_state = new LLState_BootFrame();
                                    DialogController.setActive(false);
                                }
                            }
                        }
                    }
                );
                break;
            default:
                em = getmessage_message();
                DialogController.setActive(new string[] { em[0], em[1] }, 
                     new Dictionary<DialogController.selector, DialogController.Customize>{
                        {
                            DialogController.selector.yes, new DialogController.Customize() {
                                text = em[2],
                                action = () => { BackGroundFrame.next_state = new LLState_LoginCheck();DialogController.setActive(false); }
                            }
                        },
                        {
                            DialogController.selector.no, new DialogController.Customize() {
                                text = em[3],
                                action = () => {
                                    BackGroundFrame.next_state = new LLState_BootFrame();
                                    DialogController.setActive(false);
                                }
                            }
                        }
                    }
                );
                break;
        }
    }

    /// <summary>
    /// Both helpers read the message for the current BackGroundFrame location and split it on
    /// commas; neither checks how many parts come back.
    /// </summary>
    private string[] getmessage_message_networkerror() {
        var message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform);
        return message.Split(new char[]{ ',' });
    }


    private string[] getmessage_message(){
        var message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform);
        
        return message.Split(new char[]{ ',' });
    }
}
/// <summary>
/// Network-wait overlay. It is removed once the loader's call is done, has failed or is gone;
/// otherwise it runs result_action once to show a retry or wait dialog.
/// </summary>
public class LoadingOfNetwork : LocationDefault<LoadingOfNetwork> {
	/// <summary>
	/// Update fills this once from fromtype and never overwrites a value that is already set.
	/// </summary>
	public string   fromTypeString;
	public System.Type fromtype;
	public ILoadStreamUser loader;
	private float loading_dialogtime = LoaderSetting.instance.LOADING_DIALOG_TIME;
	public enum dialogType {retry, wait}
	/// <summary>
	/// Both actions only open a dialog when none is active, so an error dialog already on screen is
	/// kept. Each records the new dialog's hash so that Close hides only a dialog opened here.
	/// </summary>
	public static Dictionary<dialogType, System.Action> result_action_stack = new Dictionary<dialogType, System.Action> {
        { dialogType.retry, () => {
			if (!DialogController.instance.gameObject.activeSelf) {
				var message = getmessage_message();
				DialogController.setActive(new string[] { message[0], message[1] },
                     new Dictionary<DialogController.selector, DialogController.Customize>{
                                {
                                    DialogController.selector.submit, new DialogController.Customize() {
                                        text = message[2],
                                        action = () => {
                                            BackGroundFrame.next_state = new LLState_BootFrame();
                                            DialogController.setActive(false);
                                        }
                                    }
                                }
                }
                );
				dialog_hash = DialogController.getInstanceHashCode;
			}
        } },
        { dialogType.wait, () => {
			if (!DialogController.instance.gameObject.activeSelf) {
				var message = getmessage_message();
				DialogController.setActive(new string[] { message[0], message[1] });
				dialog_hash = DialogController.getInstanceHashCode;
			}
        } }
    };

    /// <summary>
    /// New instances start with the retry action; callers can swap in
    /// result_action_stack[dialogType.wait] or any other action through result_action.
    /// </summary>
    private System.Action _result_action = result_action_stack[dialogType.retry];
    public System.Action result_action
    {
        get { return _result_action; }
        set { _result_action = value; }
    }

	private float starttime;
	private void Start(){
		starttime = Time.time;
	}

	/// <summary>
	/// This is static and shared by every instance, so the most recent wait or retry dialog sets
	/// the hash that any instance's Close compares against.
	/// </summary>
	private static int dialog_hash = 0;
	public static string[] getmessage_message(){
		var message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform);
		return message.Split(new char[]{ ',' });
	}
	private void Update() {
		if (fromtype != null && fromTypeString == null)
			fromTypeString = fromtype.ToString();
	}

	private bool result_action_called = false;
	/// <summary>
	/// result_action runs at most once per instance, even if LateAccess is called again while the
	/// load is still pending.
	/// </summary>
	private void LateAccess() {
		// A call that is done, has failed (its recovery shows instead) or is gone, or a null
		// fromtype, counts as finished, so the overlay is removed at once.
		if (loader == null || loader.isLoaded() || loader.error != null || fromtype == null) {
            // The BackGroundFrame location is removed before the LoadingOfNetwork location is
            // cleared.
            LocationEntityBase<BackGroundFrame>.RemoveLocation(this.state);
            LocationEntityBase<LoadingOfNetwork>.ClearLocation();
		} else if (!result_action_called) {
			result_action_called = true;
			result_action();
			Debug.LogWarning("call LoadingOfNetwork.LateAccess from...{0}",fromtype);
		}
	}

	public void Close() {
		// If another dialog has since replaced the recorded one, the hashes differ and the visible
		// dialog stays open.
		if (dialog_hash == DialogController.getInstanceHashCode)
			DialogController.setActive(false);
	}

    public override string AutoComponentName() {
        return null;
    }

    public override void setMessageTable() { }
}
