using System;

/// <summary>
/// Account creation: loads CreateAccount, which registers an account. As the next state (from the
/// login check) it logs the new account in afterwards; as an additive state (from the takeover) it
/// runs the action it was given instead.
/// </summary>
public class LLState_CreateAccount : LLState_Base<CreateAccount>
{
	private Action connected;

	public LLState_CreateAccount() : this(null)
	{
	}

	public LLState_CreateAccount(Action connected)
	{
		this.connected = connected;
	}

	/// <summary>
	/// Called by LoadJsons_CreateAccount once the reply is applied. A device the server already
	/// knows (need_fix) has its account fixed first; otherwise the new account, if it is only held
	/// in Account.createTmp, is saved.
	/// </summary>
	public static void OnConnected(LoadJsons_CreateAccount loader)
	{
		var additive = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_CreateAccount>();
		Action action = additive != null ? additive.connected : null;
		if (additive != null) {
			LocationEntityBase<BackGroundFrame>.RemoveLocation(additive);
		}
		if (loader.need_fix) {
			var fix = new LLState_FixCreateAccount(additive != null, action);
			if (additive != null) {
				BackGroundFrame.additive_state = fix;
			} else {
				BackGroundFrame.next_state = fix;
			}
			return;
		}
		if (!Account.isAccount && Account.isCreatedTmp) {
			Account.SaveAccount();
		}
		Connected(additive != null, action);
	}

	/// <summary>
	/// The account is saved: the additive form runs its action, the screen form logs in.
	/// </summary>
	public static void Connected(bool additive, Action action)
	{
		if (additive) {
			if (action != null) {
				action();
			}
		} else {
			BackGroundFrame.next_state = new LLState_LoginCheck();
		}
	}
}
