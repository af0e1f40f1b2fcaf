/*
 * Drives the co-op start-check screen. awakeControll finds the two player panels, the quest title,
 * the ready button and the black overlays under its own transform, adds two CheckStartMenuCard
 * components to each panel, and fills the own panel from the current deck. On each frame,
 * updateControll first handles a pending disconnect or room-destroyed notice by showing a dialog
 * once and returning early. Otherwise it polls WSMatchingView for the partner's connection, the
 * partner's readiness and quest readiness, and it loads the partner panel when the partner
 * connects. Names, totals, inventory IDs and levels go into the shared PublicStatus, and
 * EntryQuest runs at most once, guarded by mIsReadyQuest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public class CheckStartMenu : UIControllBase
{
	/// <summary>
	/// Decks that pass the filters in SetDeckData_Self. Only element 0 is ever shown.
	/// </summary>
	private List<DeckData>		listDeck = new List<DeckData>();
	/// <summary>
	/// The leader and sub cards of one player are two components on the same panel GameObject. They
	/// differ only in the part name passed to SetupUI.
	/// </summary>
	private CheckStartMenuCard	selfLeader;
	private CheckStartMenuCard	selfSub_01;
	private CheckStartMenuCard	friendLeader;
	private CheckStartMenuCard	friendSub_01;
	private UIButton[]				preparationOKButton;
	private UILabel					selfHostGuest;
	private UILabel					selfName;
	private UILabel					selfLv_num;
	private UILabel					selfAttack_num;
	private UILabel					selfHP_number;
	private UILabel					selfActiveSkill_name;
	private UILabel					selfActiveSkill_detail;
	private GameObject				selfLaunch;
	/// <summary>
	/// Caches the buttons' enabled state, so SetButtonActive can skip the work when it is called
	/// every frame with the same value.
	/// </summary>
	private bool					mIsButtonActive;
	/// <summary>
	/// Original default colours captured by InitButton, one per button in array order. They are
	/// restored when the buttons are enabled.
	/// </summary>
	private List<Color>				mDefaultButtonColor = new List<Color>();
	private UILabel					friendHostGuest;
	private GameObject				friendCard;
	private UILabel					friendName;
	private UILabel					friendLv_num;
	private UILabel					friendAttack_num;
	private UILabel					friendHP_number;
	private UILabel					friendActiveSkill_name;
	private UILabel					friendActiveSkill_detail;
	private GameObject				friendLaunch;
	private GameObject				friendBlackBg;
	/// <summary>
	/// Last seen value of WSMatchingView.isFriendConnect, kept so updateControll can detect a
	/// change.
	/// </summary>
	public	bool					mIsFriendConnect = false;
	public	bool					mIsFriendRoomOut = false;
	/// <summary>
	/// This class only reads the Order flags. Once an Order flag is true, updateControll shows its
	/// dialog and copies the flag into its partner flag, which marks the dialog as shown.
	/// </summary>
	public	bool					mIsFriendRoomOutOrder = false;
	public	bool					mIsDisconnect = false;
	public	bool					mIsDisconnectOrder = false;
	/// <summary>
	/// Latch that keeps EntryQuest from running more than once.
	/// </summary>
	public	bool					mIsReadyQuest = false;
	private UILabel					questName;

	/// <summary>
	/// Every write through this property lands in the shared APEvent_Lobby_Coop status object, not
	/// in this component.
	/// </summary>
	public PublicStatus		status
	{
		get { return APEvent_Lobby_Coop.CurrentStatus; }
	}

	/// <summary>
	/// Stores each button's default colour before overwriting it with the disabled colour, so that
	/// SetButtonActive(true) can put it back. The buttons start disabled.
	/// </summary>
	private void InitButton()
	{
		if (preparationOKButton == null)
		{
			return;
		}
		foreach (UIButton b in preparationOKButton)
		{
			mDefaultButtonColor.Add(b.defaultColor);
		}
		for (int i = 0; i < preparationOKButton.Length; ++i)
		{
			preparationOKButton[i].defaultColor = preparationOKButton[i].disabledColor;
			preparationOKButton[i].isEnabled = false;
		}
		mIsButtonActive = false;
	}
	
	/// <summary>
	/// Does nothing when the state is unchanged. For example, calling it with false right after
	/// InitButton changes nothing.
	/// </summary>
	public void SetButtonActive(bool b)
	{
		if (mIsButtonActive == b)
		{
			return;
		}
		
		if (preparationOKButton == null)
		{
			return;
		}
		for (int i = 0; i < preparationOKButton.Length; ++i)
		{
			if (!b)
			{
				preparationOKButton[i].defaultColor = preparationOKButton[i].disabledColor;
			}
			else
			{
				// Relies on InitButton having stored one colour per button, in the same order.
				preparationOKButton[i].defaultColor = mDefaultButtonColor[i];
			}
			preparationOKButton[i].isEnabled = b;
		}
		mIsButtonActive = b;
	}
	
	public bool IsButtonActive()
	{
		return mIsButtonActive;
	}
	
	/// <summary>
	/// Bound to the ready button's press in awakeControll. It reports readiness to the server and
	/// shows this player's black band.
	/// </summary>
	private void OnPreparation()
	{
		SystemBase<WSMatchingView>.Instance.sendQuestReady();
		selfLaunch.SetActive(true);
	}

	/// <summary>
	/// Shows the partner's band only when the partner panel is visible. It then hands off to
	/// APEvent_Lobby_CoopCheckStart on the same GameObject, and it logs an error and stops if that
	/// component is absent.
	/// </summary>
	public void EntryQuest()
	{
		if(friendCard.activeSelf)
		{
			friendLaunch.SetActive(true);
		}
			
		var event_script = base.gameObject.GetComponent<APEvent_Lobby_CoopCheckStart>();
		if(event_script == null)
		{
			Debug.LogError("APEvent_Lobby_CoopCheckStart not found");
			return;
		}
		event_script.Event_Select_Entry();
	}
	
	/// <summary>
	/// Runs from the base Awake after the widget dictionaries are built. Each lookup is
	/// null-checked, so a missing child just leaves its field null.
	/// </summary>
	protected override void	awakeControll()
	{
		{
			// ホストプレイヤー
			Transform _player1 = findObject<Transform>("player1");
			if (_player1 != null) {
				Debug.Log ("******************** find {0}", _player1.gameObject.name);
				selfLeader = _player1.gameObject.AddComponent<CheckStartMenuCard>();
				selfLeader.SetupUI("UI_parts_card_left");
				Debug.Log ("******************** find {0}", _player1.gameObject.name);
				selfSub_01 = _player1.gameObject.AddComponent<CheckStartMenuCard>();
				selfSub_01.SetupUI("UI_parts_card_right");
				selfHostGuest = _player1.Find("status/name/text_title").GetComponent<UILabel>();
				// The title is rewritten only on the guest side, where this panel reads guest and
				// the partner panel reads host. On the host side the prefab text stays.
				if (!status.mUserHost) {
					selfHostGuest.text = "ゲスト";
				}
				selfName = _player1.Find("status/name/text_name").GetComponent<UILabel>();
				selfAttack_num = _player1.Find("status/power/attack_num").GetComponent<UILabel>();
				selfHP_number = _player1.Find("status/HP/HP_number").GetComponent<UILabel>();
				selfActiveSkill_name = _player1.Find("leader_skill/text_skill").GetComponent<UILabel>();
				selfActiveSkill_detail = _player1.Find("leader_skill/text_explanation").GetComponent<UILabel>();
			}
		}
		
		{
			// ゲストプレイヤー
			Transform _player2 = findObject<Transform>("player2");
			if (_player2 != null) {
				friendCard = _player2.gameObject;
				Debug.Log ("******************** find {0}", _player2.gameObject.name);
				friendLeader = _player2.gameObject.AddComponent<CheckStartMenuCard>();
				friendLeader.SetupUI("UI_parts_card_left");
				Debug.Log ("******************** find {0}", _player2.gameObject.name);
				friendSub_01 = _player2.gameObject.AddComponent<CheckStartMenuCard>();
				friendSub_01.SetupUI("UI_parts_card_right");
				friendHostGuest = _player2.Find("status/name/text_title").GetComponent<UILabel>();
				if (!status.mUserHost) {
					friendHostGuest.text = "ホスト";
				}
				friendName = _player2.Find("status/name/text_name").GetComponent<UILabel>();
				friendAttack_num = _player2.Find("status/power/attack_num").GetComponent<UILabel>();
				friendHP_number = _player2.Find("status/HP/HP_number").GetComponent<UILabel>();
				friendActiveSkill_name = _player2.Find("leader_skill/text_skill").GetComponent<UILabel>();
				friendActiveSkill_detail = _player2.Find("leader_skill/text_explanation").GetComponent<UILabel>();
				// The partner panel stays hidden until a partner connects and SetDeckData_Friend
				// shows it again. EntryQuest also checks its visibility.
				friendCard.SetActive(false);
			}
		}

		// クエスト名
		Transform _quest_title = findObject<Transform>("quest_title");
		if (_quest_title != null) {
			questName = _quest_title.Find("Label").GetComponent<UILabel>();
		}
		
		// クエストOKボタン
		Transform _preparationOK = findObject<Transform>("btn_PreparationOK");
		if (_preparationOK != null) {
			// Collects every UIButton on that one object, which is why the array can hold several
			// entries.
			preparationOKButton = _preparationOK.GetComponents<UIButton>();
			AddEventTrigger(_preparationOK.gameObject, this, "OnPreparation", "onPress");
			InitButton();
		}
		
		// OK黒帯1
		Transform _selfLaunch = findObject<Transform>("black1");
		if (_selfLaunch != null) {
			selfLaunch = _selfLaunch.gameObject;
		}
		
		// OK黒帯2
		Transform _friendLaunch = findObject<Transform>("black2");
		if (_friendLaunch != null) {
			friendLaunch = _friendLaunch.gameObject;
		}
		
		// 呼び出し中・・黒
		Transform _friendBlackBg = findObject<Transform>("black_bg");
		if(_friendBlackBg != null) {
			friendBlackBg = _friendBlackBg.gameObject;
		}

		// Called last because it writes into the cards and labels found above.
		SetDeckData_Self();
	}

	protected override void	startControll()
	{
	}
	
	/// <summary>
	/// Disconnect is checked before the partner leaving the room, and both take priority over
	/// normal polling.
	/// </summary>
	protected override void	updateControll()
	{
		if(mIsDisconnectOrder)
		{
			// The dialog is opened once, on the first frame with no other dialog or load active.
			if(mIsDisconnect != mIsDisconnectOrder)
			{
				// Until no dialog is open and no stream load is running, the method retries each
				// frame and still returns early, so nothing else updates.
				if(DialogController.IsActiveDialog == false && !LoadStreamAccessManager.isLoading())
				{
					mIsDisconnect = mIsDisconnectOrder;
					// The message needs at least three comma-separated parts. Parts 0 and 1 become
					// the dialog texts and part 2 becomes the submit button label.
					string[] txt_settings = Messages.get(
						LocationEntityBase<Lobby_CoopCheckStart>.getInstance().transform,
						"APEvent_Lobby_CoopCheckStart.NetworkError"
					).Split(',');
					var customsize = new Dictionary<DialogController.selector, DialogController.Customize>
					{
						{
							DialogController.selector.submit,
							new DialogController.Customize {
								text = txt_settings[2],
								action = () => {
									APEvent_Lobby_CoopCheckStart.GoBackPrevState();
									DialogController.setActive(false, false);
								}
							}
						},
					};
					DialogController.setActive(
						new string[] { txt_settings[0], txt_settings[1] },
						customsize
					);
				}
			}
			// The Order flag is never cleared here, so after a disconnect the connection polling
			// and button updates stop for good.
			return;
		}
		
		if(mIsFriendRoomOutOrder)
		{
			if(mIsFriendRoomOut != mIsFriendRoomOutOrder)
			{
				if(DialogController.IsActiveDialog == false && !LoadStreamAccessManager.isLoading())
				{
					mIsFriendRoomOut = mIsFriendRoomOutOrder;
					string[] txt_settings = Messages.get(
						LocationEntityBase<Lobby_Coop>.getInstance().transform,
						"LoadJsons_CoopJoinMatching.roomDestroy"
					).Split(',');
					var customsize = new Dictionary<DialogController.selector, DialogController.Customize>
					{
						{
							DialogController.selector.submit,
							new DialogController.Customize {
								text = txt_settings[2],
								action = () => {
									APEvent_Lobby_CoopCheckStart.GoBackPrevState();
									DialogController.setActive(false, false);
								}
							}
						},
					};
					DialogController.setActive(
						new string [] { txt_settings[0], txt_settings[1] },
						customsize
					);
					Debug.Log("************************************* friendRoomOutNotify");
				}
			}
			return;
		}
		
		// Only a change from not connected to connected loads the partner data. A change back only
		// updates the flag, and the panel stays as it is.
		if (mIsFriendConnect != SystemBase<WSMatchingView>.Instance.isFriendConnect) {
			mIsFriendConnect = SystemBase<WSMatchingView>.Instance.isFriendConnect;
			if (mIsFriendConnect)
			{
				StartCoroutine (SetDeckData_Friend());
				Debug.Log ("*************** friendCard.SetActive {0}", true);
			}
		}
		// The host's ready button is enabled only while a partner is connected. The guest's button
		// is always enabled.
		if (status.mUserHost) {
			SetButtonActive(mIsFriendConnect);
		} else {
			SetButtonActive(true);
		}
		if (SystemBase<WSMatchingView>.Instance.isFriendReady) {
			friendLaunch.SetActive(true);
		}
		if (SystemBase<WSMatchingView>.Instance.isQuestReady && !mIsReadyQuest) {
			mIsReadyQuest = true;
			EntryQuest();
		}
	}
	
	protected override void	destroyControll()
	{
	}
	
	/// <summary>
	/// There is no yield before the end, so the whole body runs during the StartCoroutine call.
	/// </summary>
	private IEnumerator SetDeckData_Friend()
	{
		if (friendCard == null)
		{
			yield break;
		}
		friendCard.SetActive(true);
		friendBlackBg.SetActive(false);
		// The master table is keyed by string, so each unit ID goes through ToString before
		// lookup. A unit that is not in the table leaves its card unchanged.
		var		mstList = JsonData_GetMst<MstMonster>.GetAll();
		WSUserBCData.MatchingUserDataNotify	friendInfo = SystemBase<WSMatchingView>.Instance.friendPlayerViewInfo;
		Debug.Log ("*************** SetDeckData_Friend id1:{0}, id2:{1}, name:{2}, atk:{3}, hp:{4}", friendInfo.unit1.id, friendInfo.unit2.id, friendInfo.name, friendInfo.attack, friendInfo.hp);
		string	unit1ID = friendInfo.unit1.id.ToString();
		if (mstList.ContainsKey(unit1ID))
		{
			friendLeader.SetCardInfo(
				new MonsterJoin(){
					mst = mstList[unit1ID],
					trn = new TrnMonster() {
						mstId	= unit1ID,
						inventoryId	= friendInfo.unit1.id,
						level	= friendInfo.unit1.level,
					}
				}
			);
		}
		string	unit2ID = friendInfo.unit2.id.ToString();
		if (mstList.ContainsKey(unit2ID))
		{
			friendSub_01.SetCardInfo(
				new MonsterJoin(){
					mst = mstList[unit2ID],
					trn = new TrnMonster() {
						mstId	= unit2ID,
						inventoryId	= friendInfo.unit2.id,
						level	= friendInfo.unit2.level,
					}
				}
			);
		}
		friendName.text = friendInfo.name;
		friendAttack_num.text = friendInfo.attack.ToString();
		friendHP_number.text = friendInfo.hp.ToString();
		
		// The leader skill is read back from the card, so it reflects whatever monster that card
		// currently holds.
		MonsterJoin	mj_leader = friendLeader.monsterJoin;
		if (mj_leader != null && mj_leader.mst != null) {
			LeaderSkillSetting	leaderSkill = LoadJsons_LeaderSkillSetting.Get (mj_leader.mst.chara_leader_s_id);
			friendActiveSkill_name.text = leaderSkill.leader_skill_name;
			friendActiveSkill_detail.text = leaderSkill.leader_skill_explain;
		}
		
		// Stores the partner's game user ID in the shared status.
		status.mPartnerIds = friendInfo.gameuserId;
		
		yield break;
	}

	/// <summary>
	/// Keeps only decks with no zero slot whose deckId equals APEvent_Lobby_Coop.current_deck. For
	/// example, a deck with slots {12, 0} is dropped. When nothing remains, it logs an error and
	/// leaves the own panel unfilled.
	/// </summary>
	private void SetDeckData_Self()
	{
		DeckData[] dd_array = JsonData_GetDeckData.GetAll().Values.ToArray();
		listDeck.Clear();
		foreach(DeckData dd in dd_array)
		{
			bool ng_flag = false;
			foreach(int i in dd.deckDataList)
			{
				if(i == 0)
				{
					ng_flag = true;
					break;
				}
			}
			if(ng_flag) continue;
			if(dd.deckId != APEvent_Lobby_Coop.current_deck) continue;
			listDeck.Add(dd);
		}

		if(listDeck.Count == 0) {
			Debug.LogError("listDeck.Count == 0");
			return;
		}
		SetAllCard(listDeck[0].deckDataList);
	}

	/// <summary>
	/// The ids are user inventory IDs, matched against owned monsters (those with a non-null trn)
	/// through userInventoryId. Slot 0 fills the leader card and slot 1 fills the sub card. Higher
	/// slots up to Define._deck_unit_num are looked up but not shown or totalled.
	/// </summary>
	public void SetAllCard(int[] ids)
	{
		IEnumerable<MonsterJoin>	listMJ = from c in MonsterManager.JoinOfHaving() where c.trn != null select c;
		MonsterJoin[]				mjFiltered = listMJ.ToArray();
		foreach(int new_id in ids)
		{
			Debug.Log ("*****************************************!! ids {0}", new_id);
		}

		// 総合値
		int	attackTotal = 0;
		int	killpowerTotal = 0;
		int	hpTotal = 0;

		// Worked example: a leader with attack 1200 and HP 3000 plus a sub with attack 800 and HP
		// 2500 show 2000 and 5500. A slot with no match adds nothing and leaves its status fields
		// as they were.
		for (int i = 0; i < Define._deck_unit_num; ++i)
		{
			MonsterJoin mj = Array.Find(mjFiltered, (obj) => {
				return obj.trn.userInventoryId == ids[ i ];
			});
			
			if (mj == null)
			{
				continue;
			}
			switch (i) {
			case 0:
				if (selfLeader != null) {
					Debug.Log ("************************ SetCardInfo leader {0}, {1}", mj.trn.inventoryId, mj.trn.mst.name);
					selfLeader.SetCardInfo(mj);
					attackTotal += mj.trn.attack;
					killpowerTotal += mj.trn.killpower;
					hpTotal += mj.trn.hitPoint;
					status.mInventoryIdLeader = mj.trn.inventoryId;
					status.mLevelLeader = mj.trn.level;
				}
				break;
			case 1:
				if (selfSub_01 != null) {
					Debug.Log ("************************ SetCardInfo sub_01 {0}, {1}", mj.trn.inventoryId, mj.trn.mst.name);
					selfSub_01.SetCardInfo(mj);
					attackTotal += mj.trn.attack;
					killpowerTotal += mj.trn.killpower;
					hpTotal += mj.trn.hitPoint;
					status.mInventoryIdSub = mj.trn.inventoryId;
					status.mLevelSub = mj.trn.level;
				}
				break;
			}
		}
		// The same name and totals go both to the labels and to the shared status.
		selfName.text = ParameterUserProfile.OwnerProfile.nickname;
		selfAttack_num.text = attackTotal.ToString();
		selfHP_number.text = hpTotal.ToString();
		status.mUserName = ParameterUserProfile.OwnerProfile.nickname;
		status.mAttackTotal = attackTotal;
		status.mHpTotal = hpTotal;
		
		// mLeaderSkillId is set only when the leader card holds a monster with master data.
		MonsterJoin	mj_leader = selfLeader.monsterJoin;
		if (mj_leader != null && mj_leader.mst != null) {
			LeaderSkillSetting	leaderSkill = LoadJsons_LeaderSkillSetting.Get (mj_leader.mst.chara_leader_s_id);
			selfActiveSkill_name.text = leaderSkill.leader_skill_name;
			selfActiveSkill_detail.text = leaderSkill.leader_skill_explain;
			status.mLeaderSkillId = mj_leader.mst.chara_leader_s_id;
		}
		
		if(questName != null)
		{
			questName.text = APEvent_Lobby_Coop.current_questsub.name;
			Debug.Log("********************************* {0}", APEvent_Lobby_Coop.current_questsub.name);
		}

	}
}
