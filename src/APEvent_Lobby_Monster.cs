/*
 * Handles the monster menu of the lobby. Each button plays an accept sound and switches to one
 * sub-state. Back returns to the home state. Update handles Escape only while this menu's own
 * state is current and not while loading. Going back also asks the home screen's component to show
 * its home information window.
 */
using System;
using UnityEngine;

internal class APEvent_Lobby_Monster : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// Plays the cancel sound and names the home state as the way back.
	/// </summary>
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		return typeof(LLState_Lobby_Home);
	}

	private void Event_Select_Hensei()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_MonsterHensei));
	}

	private void Event_Select_Kyouka()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_MonsterKyouka));
	}

	private void Event_Select_Shinka()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_MonsterShinka));
	}

	private void Event_Select_Sale()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_MonsterSale));
	}

	private void Event_Select_CardBox()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_MonsterCardBox));
	}

	private void Update()
	{
		// While one of the menu's screens is shown, that screen's state takes the key.
		if (now_state != typeof(LLState_Lobby_Monster).ToString()) return;
		// No Escape is handled here while the shared pressEscKey flag is set; it is set just
		// before going back.
		if (!EscKeyController.pressEscKey)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					if (LoadBase.isLoading()) return;
					EscKeyController.pressEscKey = true;
					Event_Select_Back();
				}
			}
			else
			{
				if (Input.GetKeyDown("escape"))
				{
					if (LoadBase.isLoading()) return;
					EscKeyController.pressEscKey = true;
					Event_Select_Back();
				}
			}
		}
		EscKeyController.ReleaseCheck();
	}
	
	private void Event_Select_Back()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);

		changeState(typeof(LLState_Lobby_Home));
		// Found by full hierarchy path; if nothing is there, Find returns null and GetComponent
		// throws.
		GameObject evlobHomeParent = GameObject.Find("Lobby_Home/LobbyHomeLayerNonCamera/Panel/UI_layout_home");
		var homeEvent = evlobHomeParent.GetComponent<APEvent_Lobby_Home>();
		string messageKey = "APEvent_Lobby.Event_Select_Home";
		homeEvent.callInformationWindow2(messageKey);
	}
}
