/*
 * Shows incoming friend requests and lets the player accept or refuse them. updateControll runs a
 * state machine on friendListStep. In ListView it polls the lobby state for requestList.
 * ReqGetFriendList then starts a loader once no other load is running. SetNoticeList moves the
 * machine to Init, which builds the detail windows and fills the rows once the prefabs are ready.
 * Accept and refuse send a reply request and wait in WaitResponse. OnRegistFailure may raise a
 * dialog and set bWarningDialog, and OnResetList uses that flag to either queue the row for
 * removal (ListReset) or return to ListView. The back key is checked on every frame, whatever the
 * step.
 */
using UnityEngine;

public class FriendNotice : FriendListBase<FriendNoticeItem>
{
	public enum FriendListStep
	{
		ReqGetFriendList = 0,
		WaitGetFriendList,
		Init,
		ListView,
		WaitResponse,
		ListReset,
	}

	public enum ViewMode
	{
		CardList = 0,
		NormalCardDetail,
	};

	private GameObject				m_Card;
	private GameObject				m_Up;

	/// <summary>
	/// Name of the scene object under which InitList places both detail windows.
	/// </summary>
	private readonly string		PARENT	= "FriendNoticeCamera";

	ViewMode						now_mode;

	private string					onBackKeyMethod;

	private FriendListStep			friendListStep		= FriendListStep.ReqGetFriendList;
	private LoadJsons_GetFriendList	ljGetFriendList		= null;
	private GetFriendList			getFriendList		= null;
	private LLState_Lobby_FriendNotice	lobbyclass		= null;

	/// <summary>
	/// Filled by OnResetList with the ids of answered requests, then applied and cleared by
	/// ResettingList.
	/// </summary>
	private System.Collections.Generic.List<string>		removeIdList = new System.Collections.Generic.List<string>();

	/// <summary>
	/// Set to true by OnRegistFailure for the two box-full statuses. OnResetList then keeps the row
	/// instead of removing it.
	/// </summary>
	private bool	bWarningDialog		= false;

	/// <summary>
	/// Each enable starts on the card list and destroys any detail windows left from the previous
	/// visit.
	/// </summary>
	void OnEnable()
	{
		now_mode = ViewMode.CardList;
		
		if(m_Card)
		{
			Destroy(m_Card.gameObject);
		}
		
		if(m_Up)
		{
			Destroy(m_Up.gameObject);
		}
	}
	
	void OnDisable()
	{
		// Restores the lobby footer if detail windows had been created.
		if(m_Card || m_Up)
		{
			LobbyFooterController.SetVisibilty(true);
		}

		// Going to Init means the next enable rebuilds the rows and windows from the data already
		// held, without fetching again.
		friendListStep = FriendListStep.Init;
	}
		
	public void RecognizeFriend(FriendData frienddata)
	{
		// Taps are ignored unless the list is idle. Switching to WaitResponse below blocks further
		// accept or refuse presses until OnResetList runs.
		if(friendListStep != FriendListStep.ListView){
			return;
		}
		//認証

		LoadJsons_ReplyRequestFriend	ljReplyRequestFriend = gameObject.AddComponent<LoadJsons_ReplyRequestFriend>();
		ljReplyRequestFriend.gameuser_id				= frienddata.gameuserId;
		ljReplyRequestFriend.onRegistFailure			= OnRegistFailure;
		ljReplyRequestFriend.onFinish					= OnResetList;
		// consent is 1 here and 0 in RefuseFriend.
		ljReplyRequestFriend.consent					= 1;

		// Cleared so that a warning left over from an earlier reply cannot keep this row.
		bWarningDialog									= false;

		friendListStep = FriendListStep.WaitResponse;
	}

	public void RefuseFriend(FriendData frienddata)
	{
		if(friendListStep != FriendListStep.ListView){
			return;
		}
		//否認

		LoadJsons_ReplyRequestFriend	ljReplyRequestFriend = gameObject.AddComponent<LoadJsons_ReplyRequestFriend>();
		ljReplyRequestFriend.gameuser_id				= frienddata.gameuserId;
		ljReplyRequestFriend.onFinish					= OnResetList;
		ljReplyRequestFriend.consent					= 0;
		
		bWarningDialog = false;
		
		friendListStep = FriendListStep.WaitResponse;
	}

	private void SetNoticeList(GetFriendList value)
	{
		// Reads the loader's result field rather than the callback argument.
		getFriendList = ljGetFriendList.getFriendList;
		
		friendListStep = FriendListStep.Init;
	}

	void OnRegistFailure(int status)
	{
		string[]	message = null;
		// Statuses not listed show no dialog and clear the warning. Only max_value and
		// max_value_target set bWarningDialog, so only a full box keeps the row. friend_regist and
		// no_request show their message, but the row is still removed.
		switch((LoadJsons_ReplyRequestFriend.DataStatus)status)
		{
		default:
			bWarningDialog	= false;
			break;
		case LoadJsons_ReplyRequestFriend.DataStatus.max_value:
			message			= Messages.get(transform, "FriendNotice.MyFriendBoxFull").Split(',');
			bWarningDialog	= true;
			break;
		case LoadJsons_ReplyRequestFriend.DataStatus.max_value_target:
			message			= Messages.get(transform, "FriendNotice.OtherFriendBoxFull").Split(',');
			bWarningDialog	= true;
			break;
		case LoadJsons_ReplyRequestFriend.DataStatus.friend_regist:
			message			= Messages.get(transform, "FriendNotice.FriendRegist").Split(',');
			bWarningDialog	= false;
			break;
		case LoadJsons_ReplyRequestFriend.DataStatus.no_request:
			message			= Messages.get(transform, "FriendNotice.NoRequest").Split(',');
			bWarningDialog	= false;
			break;
		}

		// Each message needs three comma fields: title, body and the submit button label.
		if(message != null){
			System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize> items;
			items = new System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize>() {
				   { DialogController.selector.submit, new DialogController.Customize() {
						 text = message[2],
						 action  = () => {
							 DialogController.setActive(false, false);
						 }
					 }
				   }
				};
			DialogController.setActive(new string[] { message[0], message[1] }, items);
		}
	}

	/// <summary>
	/// Example: accepting fails with max_value, so bWarningDialog is true and the list returns to
	/// ListView with the row kept. Without a warning, the id is queued and the ListReset step
	/// removes the row on the next frame.
	/// </summary>
	void OnResetList(LoadJsons_ReplyRequestFriend ljReplyRequestFriend)
	{
		if(!bWarningDialog)
		{
			removeIdList.Add(ljReplyRequestFriend.gameuser_id);

			friendListStep = FriendListStep.ListReset;
		}
		else
		{
			friendListStep = FriendListStep.ListView;
		}
	}
	
	protected override void awakeControll()
	{
		base.awakeControll();
		
		// The list starts in ListView with an empty GetFriendList, so nothing is fetched until the
		// lobby state raises requestList.
		getFriendList = new GetFriendList();

		friendListStep = FriendListStep.ListView;

		if(Label_num)
		{
			Label_num.text		=  string.Empty;
		}
	}
	
	protected override void startControll()
	{
		base.startControll();
	}
	
	protected override void updateControll()
	{
		switch (friendListStep) {
		case FriendListStep.ReqGetFriendList:
			// While another load is running, this step returns and retries on the next frame.
			if (LoadBase.isLoading())
				return;

			if (ljGetFriendList != null)
			{
				Destroy(ljGetFriendList);
			}

			ljGetFriendList					= gameObject.AddComponent<LoadJsons_GetFriendList>();
			ljGetFriendList.onFinish		= SetNoticeList;
			ljGetFriendList.friend_status	= 3;
			ljGetFriendList.update_flag		= 1;
			// Any data-status callback destroys the loader and leaves for the friend screen. The
			// status value is not examined.
			ljGetFriendList.onDataStatusAfter = (int status) => {
				Destroy(ljGetFriendList);
				GoToHome();
			};
			
			friendListStep = FriendListStep.WaitGetFriendList;
			break;

		case FriendListStep.WaitGetFriendList:
			break;

		case FriendListStep.Init:

			// Stays in Init and retries each frame until the dialog prefab and both detail prefabs
			// are available.
			if(IsReadyDialogPrefab && prefabNormalCardDetail && prefabCardUp)
			{
				InitList();
				SettingList();
				
				friendListStep = FriendListStep.ListView;
			}
			break;

		case FriendListStep.ListReset:
			ResettingList();

			friendListStep = FriendListStep.ListView;
			break;

		//ここでぱかぱか動かすのだ
		case FriendListStep.ListView:

			// requestList acts as a one-shot flag: it is cleared as soon as the fetch is
			// triggered.
			lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_FriendNotice>();
			
			if (lobbyclass != null)
			{
				if (lobbyclass.requestList)
				{
					friendListStep = FriendListStep.ReqGetFriendList;

					lobbyclass.requestList = false;
				}
			}

			// Applied on every ListView frame, so changes to now_mode from SetDetailView or
			// GoToCardList take effect here.
			SetViewMode(now_mode);
			
			break;
		}

		// Uses the lobbyclass fetched in the last ListView frame, so the back key does nothing
		// before the first such frame. An open dialog is closed first; otherwise the method chosen
		// by SetViewMode is called.
		if (lobbyclass != null)
		{
			if (lobbyclass.onBackKey)
			{
				lobbyclass.onBackKey = false;

				if (GetIsActiveDialog())
				{
					OnCloseDialog();
				}
				else
				{
					base.SendMessage(onBackKeyMethod);
				}
			}
		}
	}

	protected override void SortList()
	{
		if(getFriendList != null)
		{
			Debug.Log("FriendList Begin Sort.........SortType::{0}", nowSortType);

			switch(nowSortType)
			{
			// Login date sorts ascending and attribute sorts ascending. Level, HP and attack sort
			// descending (for example, level 50 before level 30). Sort types not listed leave the
			// order unchanged.
			case FriendSortType.PlayTime:
				getFriendList.friendList.Sort
				(
				 	(x, y) => x.lastLoginDate.datetime.CompareTo(y.lastLoginDate.datetime)
				);
				break;
			case FriendSortType.UnitLevel:
				getFriendList.friendList.Sort
				(
					(x, y) => y.inventoryLeader.level.CompareTo(x.inventoryLeader.level)
				);
				break;
			case FriendSortType.UnitAttribute:
				getFriendList.friendList.Sort
				(
					(x, y) => x.inventoryLeader.chara_element.CompareTo(y.inventoryLeader.chara_element)
				);
				break;
			case FriendSortType.UnitHP:
				getFriendList.friendList.Sort
				(
					(x, y) => y.inventoryLeader.hitPoint.CompareTo(x.inventoryLeader.hitPoint)
				);
				break;
			case FriendSortType.UnitAttack:
				getFriendList.friendList.Sort
				(
					(x, y) => y.inventoryLeader.attack.CompareTo(x.inventoryLeader.attack)
				);
				break;
			}
		}
	}

	protected override void SettingList()
	{
		if(getFriendList != null)
		{
			CreateListItem(getFriendList.friendNum);

			//ListItemに情報を設定する
			if(items != null)
			{
				int index = 0;
				// Rows beyond friendList.Count are deactivated. With checkNew false, the new icon
				// always stays hidden on this screen.
				foreach (FriendNoticeItem item in items)
				{
					if(index < getFriendList.friendList.Count)
					{
						NGUITools.SetActive(item.gameObject, true);
						item.SetFriendDataEx(getFriendList.friendList[index], false);
					}
					else
					{
						NGUITools.SetActive(item.gameObject, false);
					}
					index++;
				}
			}

			// For example, 12 requests show "12/50".
			Label_num.text		=  string.Format ("{0}/50", getFriendList.friendNum);
		}
		else
		{
			Label_num.text		=  string.Empty;
		}
	}

	protected override void ResettingList()
	{
		// removeIdList is cleared once its ids have been applied; a missing id is skipped.
		if(0 < removeIdList.Count)
		{
			foreach(var removeId in removeIdList)
			{
				// Copied to a local so the delegate captures this iteration's id.
				string id = removeId;

				FriendData friendData = getFriendList.friendList.Find
				(
					delegate(FriendData obj) {
						return obj.gameuserId == id;
					}
				);
				
				if(friendData != null)
				{
					getFriendList.friendList.Remove(friendData);
					// Keeps friendNum equal to the list size, so SettingList creates rows and
					// shows a count that match the remaining entries.
					getFriendList.friendNum	= getFriendList.friendList.Count;
				}
			}
			
			//FriendListの再セット
			SettingList();

			removeIdList.Clear();
		}
	}
	
	void InitList ()
	{
		if(m_Card)
		{
			Destroy(m_Card.gameObject);
		}
		
		if(m_Up)
		{
			Destroy(m_Up.gameObject);
		}

		// The card detail's back button calls GoToCardList by name, and the card-up window is
		// linked into the detail window.
		m_Card						= Instantiate(prefabNormalCardDetail) as GameObject;
		SetParent(m_Card, 			GameObject.Find(PARENT).transform);
		normalCardDetail			= m_Card.AddComponent<NormalCardDetail>();
		normalCardDetail.SetFavotiteButtonAppear(false);
		normalCardDetail.SetView	(false);
		normalCardDetail.SetBackButtonMethod(this.gameObject, "GoToCardList");
		
		m_Up						= Instantiate(prefabCardUp) as GameObject;
		SetParent(m_Up, 			GameObject.Find(PARENT).transform);
		cardUpWindow				= m_Up.AddComponent<CardUpWindow>();
		cardUpWindow.SetView		(false);
		normalCardDetail.SetCardUpWindow	(cardUpWindow);
	}
	
	/// <summary>
	/// The first back press closes the card-up window if it is open. Only when it is closed does
	/// the screen return to the list and show the footer.
	/// </summary>
	void GoToCardList()
	{
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Cancel", null );
		if(cardUpWindow.gameObject.activeSelf)
		{
			cardUpWindow.SetView(false);
		}
		else
		{
			now_mode = ViewMode.CardList;
			LobbyFooterController.SetVisibilty(true);
		}
	}
	
	/// <summary>
	/// Also sets the method that the back key calls through SendMessage in updateControll.
	/// </summary>
	void SetViewMode(ViewMode mode)
	{
		onBackKeyMethod = null;
		switch (mode)
		{
		case ViewMode.CardList:
			NGUITools.SetActiveChildren	(gameObject, true);
			if (normalCardDetail != null)
				normalCardDetail.SetView(false);
			onBackKeyMethod = "Event_Select_Back";
			break;
		case ViewMode.NormalCardDetail:
			NGUITools.SetActiveChildren	(gameObject, false);
			if (normalCardDetail != null)
				normalCardDetail.SetView(true);
			onBackKeyMethod = "GoToCardList";
			break;
		}
	}

	protected override void SetDetailView(DetailMode mode)
	{
		// Needs an ECC_ScrollReset on the object at the path FriendNotice/scroll_view. It is
		// disabled for every mode.
		var scroll = GameObject.Find("FriendNotice/scroll_view").GetComponent<ECC_ScrollReset>();
		scroll.enabled = false;
		
		// Only Normal switches the screen. Other modes only disable the scroll reset.
		switch(mode)
		{
		case DetailMode.Normal:
			now_mode = ViewMode.NormalCardDetail;
			break;
		}
	}

	private void GoToHome()
	{
		APEvent_Lobby_ChildBase.changeState( typeof( LLState_Lobby_Friend ) );
	}
}
