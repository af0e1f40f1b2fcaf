/*
 * Runs the lobby home screen. Most button handlers play an accept sound, switch the lobby state
 * with changeState, and often show an information window whose message key comes from
 * InfomationMessage or a literal. A banner tap resolves myBanner.State to a type by name. That
 * type either opens as an additive overlay on BackGroundFrame, added only when none of its kind is
 * attached, or becomes the new state. A horizontal swipe on the character runs a coroutine that
 * waits for a flick animation and then steps charaLeaderIdx around three slots. Update drives the
 * tutorial frame by frame and removes the tutorial window once the account is out of the tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class APEvent_Lobby_Home : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// Maps a state type's ToString() name to the message key passed to Messages.get. Lookups
	/// always use Type.ToString(), so keys must match that form. QuestMode, Dungeon and Coop share
	/// one key.
	/// </summary>
	public static readonly Dictionary<string, string> InfomationMessage;

	//Tutorial
	private enum TutorialStep
	{
		NONE,
		TEXT_01,
		TEXT_02,
		SELECT,
		TEXT_03,
		WAIT_01,
		PAGE_01,
		WAIT_02,
		TEXT_04,
		WAIT_03,
		PAGE_02,
		PAGE_03,
		END,
	}
	/// <summary>
	/// Current tutorial stage. Only Update moves it, and END is final: Update parks there whenever
	/// the account is not in the tutorial.
	/// </summary>
	private TutorialStep step = TutorialStep.NONE;
	/// <summary>
	/// Found by name under the parent the first time Update needs it; stays null until such a child
	/// exists.
	/// </summary>
	private LobbyTutorialWindow tutorial = null;

	public BannerList myBanner;
	/// <summary>
	/// A press only records a start point when this object carries this name.
	/// </summary>
	private static readonly string colliderObj;
	/// <summary>
	/// Vector2.zero means no start point is recorded; OnPress resets it to zero after a swipe is
	/// accepted.
	/// </summary>
	private Vector2 firstTouchPos;

	/// <summary>
	/// Fills both static fields once, before any static member or instance is used.
	/// </summary>
	static APEvent_Lobby_Home()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("LLState_Lobby_Home", "APEvent_Lobby.Event_Select_Home");
		dictionary.Add("LLState_Lobby_QuestMode", "APEvent_Lobby.Event_Select_Dungeon");
		dictionary.Add("LLState_Lobby_Dungeon", "APEvent_Lobby.Event_Select_Dungeon");
		dictionary.Add("LLState_Lobby_Coop", "APEvent_Lobby.Event_Select_Dungeon");
		dictionary.Add("LLState_Lobby_Monster", "APEvent_Lobby.Event_Select_Monster");
		dictionary.Add("LLState_Lobby_Shop", "APEvent_Lobby.Event_Select_Shop");
		dictionary.Add("LLState_Lobby_Gasha", "APEvent_Lobby.Event_Select_Gasha");
		InfomationMessage = dictionary;
		colliderObj = "chara_01";
	}

	/// <summary>
	/// Records where a press on colliderObj began. On release, a horizontal drag of at least a
	/// tenth of the screen width turns the leader character and clears the start point. For
	/// example, on a 1080-wide screen, 108 pixels or more counts.
	/// </summary>
	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			if (this.gameObject.name == colliderObj)
			{
				firstTouchPos = UICamera.currentTouch.pos;
			}
		}
		else
		{
			// A release with no recorded start point, such as one after an accepted swipe, stops
			// here.
			if (firstTouchPos.magnitude < 0.0001f)
			{
				return;
			}
			// Screen.width / 10 is integer division, so a 1085-wide screen needs 108 pixels. A
			// shorter drag leaves firstTouchPos set, and the next release measures from that same
			// start unless a new press replaces it.
			if (Math.Abs(UICamera.currentTouch.pos.x - firstTouchPos.x) >= Screen.width / 10)
			{
				// A swipe turns to the next leader character in its direction.
				StartCoroutine(UICamera.currentTouch.pos.x < firstTouchPos.x ? charaLeftRotation() : charaRightRotation());
				firstTouchPos = Vector2.zero;
			}
		}
	}

	public static void callInformationWindow(string index)
	{
		LobbyInformationController.setActive(Messages.get(LocationEntityBase<Lobby>.getInstance().transform, index));
	}

	/// <summary>
	/// Same as the static overload, but callable through a component reference, which
	/// APEvent_Lobby_Monster.Event_Select_Back uses.
	/// </summary>
	public void callInformationWindow2(string index)
	{
		LobbyInformationController.setActive(Messages.get(LocationEntityBase<Lobby>.getInstance().transform, index));
	}

	/// <summary>
	/// A state whose name is missing from InfomationMessage, for example LLState_Lobby_Friend,
	/// shows no window.
	/// </summary>
	public static void callInformationWindow(Type state)
	{
		if (InfomationMessage.ContainsKey(state.ToString()))
		{
			callInformationWindow(InfomationMessage[state.ToString()]);
		}
	}

	/// <summary>
	/// A leftward swipe lands here. The coroutine yields each frame until the flick-left animation
	/// ends, then increments the index (2 wraps to 0). It calls setCharaList with the parent object
	/// only after the index changes, then requests the change animation.
	/// </summary>
	private IEnumerator charaLeftRotation()
	{
		HomeCharacterController inst = HomeCharacterController.getInstance();
		inst.ReqFlickLAnim();
		while (!inst.IsFlickLEndState())
		{
			yield return true;
		}
		inst.charaLeaderIdx++;
		if (inst.charaLeaderIdx >= 3)
		{
			inst.charaLeaderIdx = 0;
		}
		inst.setCharaList(this.gameObject.transform.parent.gameObject);
		inst.ReqChangeLAnim();
		yield break;
	}

	/// <summary>
	/// Mirror of charaLeftRotation: it decrements the index, wrapping 0 to 2, and uses the
	/// right-hand flick and change animations.
	/// </summary>
	private IEnumerator charaRightRotation()
	{
		HomeCharacterController inst = HomeCharacterController.getInstance();
		inst.ReqFlickRAnim();
		while (!inst.IsFlickREndState())
		{
			yield return true;
		}
		inst.charaLeaderIdx--;
		if (inst.charaLeaderIdx < 0)
		{
			inst.charaLeaderIdx = 2;
		}
		inst.setCharaList(this.gameObject.transform.parent.gameObject);
		inst.ReqChangeRAnim();
		yield break;
	}

	private void Event_Select_Giftbox()
	{
		// During the tutorial, the gift box is refused only at tutorial step 65; at other tutorial
		// steps it opens.
		if (Account.IsTutorial && (Account.getTutorial.Step == 65)) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_PresentBox));
		callInformationWindow("APEvent_Lobby.Event_Select_PresentBox");
	}

	private void Event_Select_Achievement()
	{
		// This handler and most of the following ones do nothing for the whole tutorial.
		if (Account.IsTutorial) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_Achievement));
		callInformationWindow("APEvent_Lobby.Event_Select_Achievement");
	}

	private void Event_Select_Mission()
	{
		if (Account.IsTutorial) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_MissionList));
	}

	private void Event_Select_Telegram()
	{
		if (Account.IsTutorial) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		// The sound plays before this check, so tapping while a notice is attached still sounds
		// but adds no second notice.
		if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_LoginNotice)) != null) return;
		LLState_LoginNotice additive_state = new LLState_LoginNotice(null);
		BackGroundFrame.additive_state = additive_state;
	}

	private void Event_Select_Bannar()
	{
		if (Account.IsTutorial) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		string text = null;
		// myBanner.State must name a type Type.GetType can resolve; otherwise GetType returns null
		// and ToString throws. The resulting name drives both the message lookup and the switch.
		string text2 = Type.GetType(myBanner.State).ToString();
		// The message key is found here but shown only after the switch has run.
		if (InfomationMessage.ContainsKey(text2))
		{
			text = InfomationMessage[text2];
		}
		switch (text2)
		{
			// Each overlay case hands BackGroundFrame a new state only when no instance of that
			// type is already attached.
			case "LLState_LoginNotice":
				if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_LoginNotice)) != null)
				{
					break;
				}
				BackGroundFrame.additive_state = new LLState_LoginNotice(null);
				break;
			case "LLState_EventPage00":
				if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_EventPage00)) != null)
				{
					break;
				}
				BackGroundFrame.additive_state = new LLState_EventPage00(null);
				break;
			case "LLState_EventPage01":
				if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_EventPage01)) != null)
				{
					break;
				}
				BackGroundFrame.additive_state = new LLState_EventPage01(null);
				break;
			case "LLState_EventPage02":
				if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_EventPage02)) != null)
				{
					break;
				}
				BackGroundFrame.additive_state = new LLState_EventPage02(null);
				break;
			case "LLState_EventPage03":
				if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_EventPage03)) != null)
				{
					break;
				}
				BackGroundFrame.additive_state = new LLState_EventPage03(null);
				break;
			case "LLState_EventPage04":
				if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_EventPage04)) != null)
				{
					break;
				}
				BackGroundFrame.additive_state = new LLState_EventPage04(null);
				break;
			// Pages 05 to 09 are built by reflection. The type needs a one-argument constructor
			// that accepts null and must implement ILocationLoaderOnState, or CreateInstance or
			// the cast throws.
			case "LLState_EventPage05":
			case "LLState_EventPage06":
			case "LLState_EventPage07":
			case "LLState_EventPage08":
			case "LLState_EventPage09":
				if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(Type.GetType(myBanner.State)) != null)
				{
					break;
				}
				BackGroundFrame.additive_state = (ILocationLoaderOnState)Activator.CreateInstance(Type.GetType(myBanner.State), new object[] { null });
				break;
			case "LLState_Lobby_Dungeon":
				// The reserved message is stored before the state change.
				APEvent_Lobby_Dungeon.reserve_massage = "Event_Select_EventQuest_Type1";
				changeState(Type.GetType(myBanner.State));
				break;
			case "LLState_Lobby_Gasha":
				// The gasha page index resets to 0 before switching.
				APEvent_Lobby_Gasha.SetPageNo(0);
				changeState(Type.GetType(myBanner.State));
				break;
			default:
				changeState(Type.GetType(myBanner.State));
				break;
		}
		// Overlay names are not in InfomationMessage, so overlays get no window. For example, a
		// banner whose State is LLState_Lobby_Shop changes state and then shows
		// "APEvent_Lobby.Event_Select_Shop".
		if (text != null)
		{
			callInformationWindow(text);
		}
	}

	/// <summary>
	/// Static path for switching to a state named by string. It shares the Dungeon reservation with
	/// Event_Select_Bannar but has no overlay cases and no gasha reset. For example,
	/// "LLState_Lobby_Coop" reserves nothing, changes state and shows the dungeon message.
	/// </summary>
	public static void ChangeState(string state)
	{
		string text = Type.GetType(state).ToString();
		switch (text)
		{
			case "LLState_Lobby_Dungeon":
				APEvent_Lobby_Dungeon.reserve_massage = "Event_Select_EventQuest_Type1";
				break;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(Type.GetType(state));
		string text2 = null;
		if (InfomationMessage.ContainsKey(text))
		{
			text2 = InfomationMessage[text];
		}
		if (text2 != null)
		{
			callInformationWindow(text2);
		}
	}

	private void Event_Select_Bannar_Arrow_L()
	{
		if (Account.IsTutorial) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		HomeBannerController instance = HomeBannerController.getInstance();
		instance.moveLeft();
	}

	private void Event_Select_Bannar_Arrow_R()
	{
		if (Account.IsTutorial) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		HomeBannerController instance = HomeBannerController.getInstance();
		instance.moveRight();
	}

	private void Event_Select_Friend()
	{
		if (Account.IsTutorial) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_Friend));
		callInformationWindow("APEvent_Lobby.Event_Select_Friend");
	}

	private void Event_Select_Other()
	{
		if (Account.IsTutorial) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_Other));
		callInformationWindow("APEvent_Lobby.Event_Select_Other");
	}

	private void Event_Select_Dungeon()
	{
		if (Account.IsTutorial) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		changeState(typeof(LLState_Lobby_Dungeon));
		string index = "APEvent_Lobby.Event_Select_Dungeon";
		callInformationWindow(index);
	}

	private void Attach_Giftbox(VALVORIASendMessageTelegram args)
	{
		ParameterUserProfile.instance.AttachParameter(args);
	}

	private void Attach_Friend(VALVORIASendMessageTelegram args)
	{
		ParameterUserProfile.instance.AttachParameter(args);
	}

	private void Attach_Achievement(VALVORIASendMessageTelegram args)
	{
		ParameterUserProfile.instance.AttachParameter(args);
	}

	/// <summary>
	/// The left arrow is always shown.
	/// </summary>
	private void Attach_Banner_Arrow_L(VALVORIASendMessageTelegram args)
	{
		args.gameObject.SetActive(true);
	}

	/// <summary>
	/// The right arrow is hidden when getBanner returns zero or one banner.
	/// </summary>
	private void Attach_Banner_Arrow_R(VALVORIASendMessageTelegram args)
	{
		if (getBanner().Count <= 1)
		{
			args.gameObject.SetActive(false);
			return;
		}
		args.gameObject.SetActive(true);
	}

	/// <summary>
	/// Does nothing if the object has no UISprite. The stage suffix defaults to "01". Otherwise the
	/// first QuestLastInfo in dictionary enumeration order with a non-null backgroundImage wins:
	/// "03" loads atlas "stage03" and sprite "default_home_bg_03".
	/// </summary>
	private void SetUpBG(VALVORIASendMessageTelegram args)
	{
		UISprite component = args.gameObject.GetComponent<UISprite>();
		if ((bool)component)
		{
			string text = "01";
			Dictionary<string, QuestLastInfo> all = ISettingGetter<JsonData_QuestLastInfo, QuestLastInfo>.GetAll();
			if (0 < all.Count)
			{
				foreach (string key in all.Keys)
				{
					if (all[key].backgroundImage != null)
					{
						text = all[key].backgroundImage;
						break;
					}
				}
			}
			component.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>("HomeBgAtlas", string.Format("stage{0}", text));
			component.spriteName = string.Format("default_home_bg_{0}", text);
		}
	}

	/// <summary>
	/// Keeps only banners whose Type is 1. Keys are collected first because removing entries while
	/// enumerating a Dictionary throws InvalidOperationException. The removals act on the
	/// dictionary GetAll returned.
	/// </summary>
	public Dictionary<string, BannerList> getBanner()
	{
		Dictionary<string, BannerList> all = ISettingGetter<JsonData_BannerList, BannerList>.GetAll();
		List<string> list = new List<string>();
		foreach (KeyValuePair<string, BannerList> item in all)
		{
			if (item.Value.Type != 1)
			{
				list.Add(item.Key);
			}
		}
		foreach (string item2 in list)
		{
			all.Remove(item2);
		}
		return all;
	}

	private void Event_Select_CardDetail()
	{
		Debug.Log("=================================== Event_Select_CardDetail");
		// No controller instance means the tap is ignored.
		if (HomeCharacterController.getInstance() == null)
		{
			return;
		}
		HomeCharacterController.getInstance().OnCardClick();
	}

	private void Awake()
	{
		step = TutorialStep.NONE;
		tutorial = null;
	}

	private void Update()
	{
		// Out of the tutorial: the window is looked up and destroyed only while step is not yet
		// END, so this happens at most once before parking at END.
		if (!Account.IsTutorial)
		{
			if (step != TutorialStep.END)
			{
				Transform transform = base.transform.parent.Find("LobbyTutorialWindow");
				if ((bool)transform)
				{
					UnityEngine.Object.Destroy(transform.gameObject);
				}
				tutorial = null;
			}
			step = TutorialStep.END;
			return;
		}
		// Nothing advances until a LobbyTutorialWindow child exists under the parent.
		if (tutorial == null)
		{
			Transform transform2 = base.transform.parent.Find("LobbyTutorialWindow");
			if (!transform2) return;
			this.tutorial = transform2.GetComponent<LobbyTutorialWindow>();
		}
		switch (step)
		{
			case TutorialStep.NONE:
				if (tutorial.isReady())
				{
					tutorial.setup();
					// At account tutorial step 64 the flow runs TEXT_01, TEXT_02 and SELECT. At
					// any other step it starts at TEXT_03.
					if(Account.getTutorial.Step == 64)
					{
						tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_HOME_01, TutorialWindowController.eTutorialDrawStep.NONE, string.Empty);
						step = TutorialStep.TEXT_01;
					}else{
						tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_HOME_03, TutorialWindowController.eTutorialDrawStep.NONE, string.Empty);
						step = TutorialStep.TEXT_03;
					}
				}
				break;
			case TutorialStep.TEXT_01:
				// Text and page stages advance on tapTutorialWindow(0.5f) and play an accept
				// sound.
				if (tutorial.tapTutorialWindow(0.5f))
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
					tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_HOME_02, TutorialWindowController.eTutorialDrawStep.NONE, string.Empty);
					step = TutorialStep.TEXT_02;
				}
				break;
			case TutorialStep.TEXT_02:
				if (tutorial.tapTutorialWindow(0.5f))
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
					tutorial.endTutorialWindow();
					tutorial.setTutorialFrame(4);
					step = TutorialStep.SELECT;
				}
				break;
			case TutorialStep.SELECT:
				// SELECT polls each frame until the account's tutorial step reads 65, then shows
				// the next text and clears the frame with -1.
				if (Account.getTutorial.Step == 65)
				{
					tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_HOME_03, TutorialWindowController.eTutorialDrawStep.NONE, string.Empty);
					tutorial.setTutorialFrame(-1);
					step = TutorialStep.TEXT_03;
				}
				break;
			case TutorialStep.TEXT_03:
				if (tutorial.tapTutorialWindow(0.5f))
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
					// WAIT stages poll isOutTutorialWindow after outTutorialWindow before drawing
					// the next window.
					tutorial.outTutorialWindow();
					step = TutorialStep.WAIT_01;
				}
				break;
			case TutorialStep.WAIT_01:
				if (tutorial.isOutTutorialWindow())
				{
					tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.NONE, TutorialWindowController.eTutorialDrawStep.LOBBY_MISSION, string.Empty);
					step = TutorialStep.PAGE_01;
				}
				break;
			case TutorialStep.PAGE_01:
				if (tutorial.tapTutorialWindow(0.5f))
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
					tutorial.outTutorialWindow();
					step = TutorialStep.WAIT_02;
				}
				break;
			case TutorialStep.WAIT_02:
				if (tutorial.isOutTutorialWindow())
				{
					tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_HOME_04, TutorialWindowController.eTutorialDrawStep.NONE, string.Empty);
					step = TutorialStep.TEXT_04;
				}
				break;
			case TutorialStep.TEXT_04:
				if (tutorial.tapTutorialWindow(0.5f))
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
					tutorial.outTutorialWindow();
					step = TutorialStep.WAIT_03;
				}
				break;
			case TutorialStep.WAIT_03:
				if (tutorial.isOutTutorialWindow())
				{
					tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.NONE, TutorialWindowController.eTutorialDrawStep.LOBBY_HOME_01, string.Empty);
					step = TutorialStep.PAGE_02;
				}
				break;
			case TutorialStep.PAGE_02:
				if (tutorial.tapTutorialWindow(0.5f))
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
					tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.NONE, TutorialWindowController.eTutorialDrawStep.LOBBY_HOME_02, string.Empty);
					step = TutorialStep.PAGE_03;
				}
				break;
			case TutorialStep.PAGE_03:
				if (tutorial.tapTutorialWindow(0.5f))
				{
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
					tutorial.endTutorialWindow();
					// Finishing ends the window, marks the account finished, attaches
					// LoadJsons_SetTutorialState and sets END, so no stage runs again.
					Account.FinishTutorial();
					this.gameObject.AddComponent<LoadJsons_SetTutorialState>();
					FoxPlugin.sendLtv(4669);
					step = TutorialStep.END;
					// If the notice has not been viewed, a login notice is added unless one is
					// attached. The view flag is set in both cases.
					if (!BackGroundFrame.checkViewNotice())
					{
						if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_LoginNotice)) == null)
						{
							LLState_LoginNotice additive_state = new LLState_LoginNotice(null);
							BackGroundFrame.additive_state = additive_state;
						}
						BackGroundFrame.setViewNotice(true);
					}
				}
				break;
		}
	}
}
