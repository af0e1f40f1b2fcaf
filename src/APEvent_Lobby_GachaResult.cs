/*
 * Leaving the gacha result screen returns to the gacha lobby. Warnings are passed to the gacha
 * loader, and an API error shows a one-button dialog that closes itself and then goes back.
 */
using System;
using System.Collections.Generic;

internal class APEvent_Lobby_GachaResult : APEvent_Lobby_ChildBase {
	protected override Type backState() {
		return typeof(LLState_Lobby_Gasha);
	}

	protected void Event_Result_Back() {
		changeState(backState());
	}

	private void Event_Warning(LoadJsons_GachaMain.DataStatus status) {
		LoadJsons_GachaMain.WarningMessage(status);
	}

	private void Event_ApiError() {
		// The node's message is split on commas and needs at least three fields; the third becomes
		// the button text.
		string[] message = Messages.get(this.transform).Split(new char[] { ',' });
		DialogController.setActive(new string[] {
				message[0],
				message[1]
		}, new Dictionary<DialogController.selector, DialogController.Customize> {
			{ DialogController.selector.yes, new DialogController.Customize {
				text = message[2],
				action = () => {
					DialogController.setActive(false, false);
					Event_Result_Back();
					return;
				}
			}}
		});
	}
}
