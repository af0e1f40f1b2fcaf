/*
 * Handles the Escape or Android back key on the lobby home screen by offering to return to the
 * title. The key is checked only when no press is pending and none of the login notice or five
 * event page objects exist. It is also ignored during the tutorial, with a dialog open, while
 * loading, when the notice view check fails, or while a dungeon quest or tap is reserved.
 * Otherwise it plays the cancel sound, marks the key pressed and opens the title-back dialog.
 */
using System;
using UnityEngine;

public class Lobby_Home : Lobby_Basic<Lobby_Home>
{
    private void Update ()
	{
		// Find runs each frame and sees only active objects; any one present blocks the key
		// handling.
		GameObject loginNotice = GameObject.Find("LoginNotice");
		GameObject eventPage00 = GameObject.Find("EventPage00");
		GameObject eventPage01 = GameObject.Find("EventPage01");
		GameObject eventPage02 = GameObject.Find("EventPage02");
		GameObject eventPage03 = GameObject.Find("EventPage03");
		GameObject eventPage04 = GameObject.Find("EventPage04");

        if (!EscKeyController.pressEscKey
			&& loginNotice == null
			&& eventPage00 == null
			&& eventPage01 == null
			&& eventPage02 == null
			&& eventPage03 == null
			&& eventPage04 == null)
		{
			// Both branches apply the same guards; only the key lookup differs, KeyCode.Escape
			// versus the "escape" name.
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					if (Account.IsTutorial) return;
					if (DialogController.IsActiveDialog) return;
					if (LoadBase.isLoading()) return;
					if (!BackGroundFrame.checkViewNotice()) return;

					if (APEvent_Lobby_Dungeon.reserve_quest || APEvent_Lobby_Dungeon.reserve_tap)
					{
						return;
					}

					AudioManager2.Instance.ReqSE("se_Cancel", null);
					// Set before the dialog opens, so later frames skip this block while the flag
					// stays set.
					EscKeyController.pressEscKey = true;
					TitleBackDialog();
				}
			}
			else
			{
				if (Input.GetKeyDown("escape") )
				{
					if (Account.IsTutorial) return;
					if (DialogController.IsActiveDialog) return;
					if (LoadBase.isLoading()) return;
					if (!BackGroundFrame.checkViewNotice()) return;

					if (APEvent_Lobby_Dungeon.reserve_quest || APEvent_Lobby_Dungeon.reserve_tap)
					{
						return;
					}

					AudioManager2.Instance.ReqSE("se_Cancel", null);
					EscKeyController.pressEscKey = true;
					TitleBackDialog();
				}
			}
		}

		// Runs every frame, whether or not a key press was handled above.
		EscKeyController.ReleaseCheck();
	}

	private void TitleBackDialog()
	{
		// The confirm action closes the dialog, clears the child state, moves to the boot frame
		// and clears the Quebox instance; the cancel action only closes the dialog.
		DialogController.setActive(Messages.get(BackGroundFrame.getInstance().transform, "GameTitleBack").Split(','), () =>
		{
			DialogController.setActive(false);
			APEvent_Lobby_ChildBase.now_state = null;
			BackGroundFrame.next_state = new LLState_BootFrame();
			QueboxCollection.ClearInstance();
		}, () =>
		{
			DialogController.setActive(false);
		});
	}
}
