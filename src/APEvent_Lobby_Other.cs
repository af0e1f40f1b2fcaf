using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// The Other menu's buttons: each opens one page of the menu as a lobby sub-state. Also keeps
/// the issued transfer ID (id_issue) and issues a new one through the server.
/// </summary>
internal class APEvent_Lobby_Other : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// The last issued ID, code and expiry, kept in the save data; null until one is issued.
	/// </summary>
	public static Savedata_OtherIdIssued id_issue;

	LLState_Lobby_Other lobbyclass;

	private void Awake()
	{
		SaveIdIssue_Load();
	}

	private void Start()
	{
		lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Other>();
	}

	private void Update()
	{
		if (lobbyclass != null && lobbyclass.onBackKey)
		{
			lobbyclass.onBackKey = false;
			Event_Select_Back();
		}
	}

	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_Home);
	}

	private void Open(Type t)
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(t);
	}

	private void Event_Select_Settings() { Open(typeof(LLState_Lobby_OtherSettings)); }
	private void Event_Select_Help() { Open(typeof(LLState_Lobby_OtherHelp)); }
	private void Event_Select_Faq() { Open(typeof(LLState_Lobby_OtherFaq)); }
	private void Event_Select_Credit() { Open(typeof(LLState_Lobby_OtherCredit)); }
	private void Event_Select_Fund() { Open(typeof(LLState_Lobby_OtherFund)); }
	private void Event_Select_Specific() { Open(typeof(LLState_Lobby_OtherSpecific)); }
	private void Event_Select_UserAgreement() { Open(typeof(LLState_Lobby_OtherUserAgreement)); }
	private void Event_Select_Inquiry() { Open(typeof(LLState_Lobby_OtherInquiry)); }
	private void Event_Select_NameModify() { Open(typeof(LLState_Lobby_OtherNameModify)); }
	private void Event_Select_Serial() { Open(typeof(LLState_Lobby_OtherSerial)); }
	private void Event_Select_Social() { Open(typeof(LLState_Lobby_OtherSocial)); }
	private void Event_Select_AdvList() { Open(typeof(LLState_Lobby_OtherAdvList)); }
	private void Event_Select_FriendInput() { Open(typeof(LLState_Lobby_OtherFriendInput)); }
	private void Event_Select_FriendInvite() { Open(typeof(LLState_Lobby_OtherFriendInvite)); }
	private void Event_Select_Zukan() { Open(typeof(LLState_Lobby_MonsterZukan)); }

	/// <summary>
	/// The sound player and the asset bundle viewer are screens of their own (their back key
	/// leads to the title).
	/// </summary>
	private void Event_Select_SoundPlayer()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		BackGroundFrame.next_state = new LLState_SoundPlayer();
	}

	private void Event_Select_AssetBundleViewer()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		BackGroundFrame.next_state = new LLState_AssetBundleViewer();
	}

	/// <summary>
	/// The ID page: the issued ID while one is kept and still valid, otherwise the page that
	/// offers to issue one.
	/// </summary>
	private void Event_Select_IdIssue()
	{
		bool valid = id_issue != null && id_issue.expiration != null
			&& id_issue.expiration.datetime > ParameterUserProfile.OwnerProfile.NowDateTime;
		Open(valid ? typeof(LLState_Lobby_OtherIdIssued) : typeof(LLState_Lobby_OtherIdUnissued));
	}

	public static void SaveIdIssue_Load()
	{
		id_issue = BackGroundFrame.getSaveInstance().Read<Savedata_OtherIdIssued>();
	}

	/// <summary>
	/// Asks the server for a new transfer ID and code (StartTakeover), keeps them in id_issue and
	/// the save data, then runs action.
	/// </summary>
	public static void SaveIdIssue_Save(Action action)
	{
		GameObject holder = new GameObject("SaveIdIssue_Save");
		var loader = holder.AddComponent<LoadJsons_TakeoverStart>();
		QueboxCollection.createQueboxAndAddQue("SaveIdIssue_Save." + loader.GetHashCode(), () => loader.isLoaded(), () =>
		{
			var issued = ISettingGetter<JsonData_TakeoverStart, TakeoverStart>.GetAll().Values.FirstOrDefault();
			GameObject.Destroy(holder);
			if (issued == null)
			{
				return;
			}
			id_issue = new Savedata_OtherIdIssued()
			{
				uid = issued.uid,
				code = issued.code,
				expiration = issued.expiration,
			};
			BackGroundFrame.getSaveInstance().Store(id_issue);
			action();
		});
	}
}
