using UnityEngine;
using System;

/// <summary>
/// The login check: loads LoginCheck, which logs the saved account in. As the next state it then
/// loads the owner profile and the bundle set (Tutorial or Default) and goes on to the tutorial,
/// the login bonus when one is due, or the lobby; with no account it goes to account creation.
/// As an additive state (the form that recovers a lost session) it only logs in again and then
/// runs execute_action.
/// </summary>
public class LLState_LoginCheck : LLState_Base<LoginCheck>
{
	/// <summary>Run by the additive form once the login is made again.</summary>
	public Action execute_action = null;

	private bool isAdditive;

	public LLState_LoginCheck() : this(false)
	{
	}

	public LLState_LoginCheck(bool additive)
	{
		isAdditive = additive;
		callback += () => {
			if (!Account.isAccount) {
				BackGroundFrame.next_state = new LLState_CreateAccount();
				return;
			}
			if (isAdditive) {
				if (execute_action != null) {
					execute_action();
				}
				return;
			}
			// The download timing is LoginAtReload: the content bundles are all fetched here, at login.
			loadOwnerProfile(() => UtilityAssetBundleLoading.ReloadAtDefaultOrTutorial(toNextState));
		};
	}

	/// <summary>
	/// The owner profile (and the tutorial master) live on OwnerProfileManager, which stays loaded
	/// from here on; a later login reloads it.
	/// </summary>
	private static void loadOwnerProfile(Action next)
	{
		// The card masters and the account's cards live on MonsterManager, loaded after the profile
		// the same way.
		if (LocationEntityBase<MonsterManager>.getInstance() == null) {
			Action then = next;
			next = () => LocationEntityBase<MonsterManager>.LoadLocation(then);
		} else {
			MonsterManager.Reload();
		}
		if (LocationEntityBase<OwnerProfileManager>.getInstance() == null) {
			LocationEntityBase<OwnerProfileManager>.LoadLocation(next);
			return;
		}
		OwnerProfileManager.Reload();
		QueboxCollection.createQueboxAndAddQue("LLState_LoginCheck.OwnerProfile", () => {
			var loader = ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance();
			return loader != null && loader.isLoaded();
		}, next);
	}

	private static void toNextState()
	{
		// Once the tutorial battle is over (step BATTLE_END), the rest of the tutorial runs in the lobby.
		if (Account.IsTutorial && Account.getTutorial.Step < (int)Account.eTutorialStep.BATTLE_END) {
			BackGroundFrame.next_state = new LLState_Tutorial();
		} else if (!Account.IsTutorial && ParameterUserProfile.OwnerProfile != null && ParameterUserProfile.isJumpToTitle()) {
			// A bonus (or a new day) is due: the bonus sheet goes on to the lobby.
			BackGroundFrame.next_state = new LLState_LoginBonus();
		} else {
			BackGroundFrame.next_state = new LLState_Lobby();
		}
	}
}
