using System;

/// <summary>
/// Fixes the account the server holds for this device (account creation answered "need_fix"):
/// loads FixCreateAccount, whose loader saves that account, then goes on as account creation does.
/// </summary>
public class LLState_FixCreateAccount : LLState_Base<FixCreateAccount>
{
	private bool additive;
	private Action connected;

	public LLState_FixCreateAccount(bool additive, Action connected)
	{
		this.additive = additive;
		this.connected = connected;
	}

	/// <summary>Called by LoadJsons_FixCreateAccount once the account is saved.</summary>
	public static void OnConnected()
	{
		var frame = LocationEntityBase<BackGroundFrame>.getInstance();
		var state = frame.getAdditionStateInstance<LLState_FixCreateAccount>() ?? frame.getStateInstance<LLState_FixCreateAccount>();
		if (state == null) {
			LLState_CreateAccount.Connected(false, null);
			return;
		}
		if (state.additive) {
			LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
		}
		LLState_CreateAccount.Connected(state.additive, state.connected);
	}
}
