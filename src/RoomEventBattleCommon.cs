/*
 * Runs one client's side of a two-player cooperative battle over a shared Room. On this client's
 * turn, update and startInput swap the active sub-event to an operate event, and otherwise to a
 * waiting event; the new one is attached to the room and the old one detached. Step sync works as
 * an order and an acknowledgement: the host sends GameStepNotify, optionally with a battle
 * snapshot, and the guest applies it and answers RcvGameStepNotify. Block-end and continue
 * exchanges follow the same host-sends, guest-acknowledges pattern. The battle flow polls
 * syncCheckStep and syncContinue each frame until they report completion. Retire messages and room
 * loss end the battle and deactivate the event.
 */
using System.Linq;
using UnityEngine;

public class RoomEventBattleCommon : IRoomEvent
{
	/// <summary>
	/// Player-list slots controlled by the host. With the guest's values these alternate, so the
	/// host owns slots 0 and 2.
	/// </summary>
	public enum hostUnitIdx {
		UNIT1 = 0,
		UNIT2 = 2,
	}

	/// <summary>
	/// Slots controlled by the guest, which are the odd slots 1 and 3.
	/// </summary>
	public enum guestUnitIdx {
		UNIT1 = 1,
		UNIT2 = 3,
	}

	// プロパティ
	public Room mRoom
	{
		set;
		get;
	}

	public bool mIsActive
	{
		set;
		get;
	}

	/// <summary>
	/// Finds the index in PlList1 whose object name equals mPlChr1Name and asks isMyChara about it.
	/// If no name matches, the loop leaves plIdx at the list count (4 for four units), which is no
	/// owned slot, so the result is false.
	/// </summary>
	public bool mIsMyTurn
	{
		get
		{
			if(mRoom != null) {
				// キャラクターのリストから名前で取得する必要がある
				int plMax = SystemBase<BattleSystem>.Instance.PlList1.Count;
				int plIdx = 0;
				for(plIdx = 0; plIdx < plMax; plIdx++) {
					if(SystemBase<BattleSystem>.Instance.PlList1[plIdx].gameObject.name == SystemBase<BattleSystem>.Instance.mPlChr1Name) {
						break;
					}
				}
				return isMyChara(plIdx);
			}
			return false;
		}
	}

	/// <summary>
	/// True only while the operate sub-event is the current one, so the waiting state or no state
	/// at all gives false.
	/// </summary>
	public bool mIsOperate
	{
		get {
			return mCurrentEvent != null && mCurrentEvent == mOperateEvent;
		}
	}

	// 自分のキャラクターかどうかチェック
	public bool isMyChara(int chrIdx) {
		// Example: as guest, index 3 gives true and index 2 gives false. mRoom is read without a
		// check, so the caller must have a room, as mIsMyTurn ensures.
		if(mRoom.mIsOwnHost) {
			if(chrIdx == (int)hostUnitIdx.UNIT1 || chrIdx == (int)hostUnitIdx.UNIT2) {
				return true;
			}
		} else {
			if(chrIdx == (int)guestUnitIdx.UNIT1 || chrIdx == (int)guestUnitIdx.UNIT2) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Non-null from startContinue until syncContinue consumes the choice or clearCoopQuest drops
	/// it.
	/// </summary>
	public bool mIsContinue
	{
		get
		{
			return (mContinueEvent != null);
		}
	}

	// 内部メンバ
	private RoomEventOperate	mOperateEvent;
	private RoomEventWaiting	mWaitingEvent;
	private RoomEventContinue	mContinueEvent;
	/// <summary>
	/// Holds mOperateEvent or mWaitingEvent. Only the current one of the two stays attached to the
	/// room.
	/// </summary>
	private IRoomEvent				mCurrentEvent;
	/// <summary>
	/// Becomes true when a block-end exchange completes: on the guest once it acknowledges, and on
	/// the host when the acknowledgement arrives. After that the guest's sendBlockEnd registers no
	/// timeout.
	/// </summary>
	public bool mIsSyncBlockEnd;

	// ゲームステップの同期用
	private WSUserBCData.GameStepNotify		mOrderGameStep;
	private WSUserBCData.RcvGameStepNotify	mOrderRcvGameStep;
	/// <summary>
	/// True from sendGameStep until syncCheckStep sees the step finish, which blocks a second order
	/// meanwhile.
	/// </summary>
	public bool								mIsOrderGameStep;
	/// <summary>
	/// Marks this client as the sender of the current step. It decides which of the two step
	/// notifications is accepted and which branch syncCheckStep takes.
	/// </summary>
	public bool								mIsOrderGameStepHost;

	/// <summary>
	/// Once set, syncCheckStep treats every step as complete and clearCoopQuest skips the popup.
	/// </summary>
	public bool mIsBattleEnd;

	public RoomEventBattleCommon()
	{
	}

	~RoomEventBattleCommon()
	{
		mRoom = null;
		mOperateEvent = null;
		mWaitingEvent = null;
		mContinueEvent = null;
	}

	////////////////////////////////////////////////////////////////
	// IRoomEventの実装
	////////////////////////////////////////////////////////////////
	// 初期化
	public void init()
	{
	}

	// 更新
	public void update()
	{
		if(!mIsActive) return;

		// While a continue choice is pending, the turn state machine stays frozen.
		if(mContinueEvent != null && mContinueEvent.mIsSelected == false) return;

		// 初回、もしくは待機、操作終了したら次の状態へ移行
		bool changeCheck = false;
		// The first update after activation has no sub-event, so play starts in the waiting state.
		if(mCurrentEvent == null) {
			changeCheck = true;
		} else if(mCurrentEvent == mOperateEvent && mOperateEvent.mIsLaunch) {
			// 操作中かつ操作終了の場合
			changeCheck = true;
		}
		if(changeCheck) {
			// 切り替え
			mWaitingEvent = new RoomEventWaiting();
			mCurrentEvent = mWaitingEvent;

			if(mOperateEvent != null) {
				mRoom.detachRoomEvent(mOperateEvent);
				mOperateEvent = null;
			}

			mRoom.attachRoomEvent(mCurrentEvent);
			switchChatUI();
		}
	}
	
	// ルーム作成
	public void onRoomCreate()
	{
	}

	// ルーム入室
	public void onRoomIn(Room.RoomMember memberData)
	{
	}

	// ルーム破棄
	public void onRoomDestroy(Room.RoomMember memberData, Room.RoomDestroyReason reason)
	{
		clearCoopQuest();
	}

	/// <summary>
	/// Ends the cooperative battle locally. It can run repeatedly while the room is missing, but
	/// after the first call mIsBattleEnd is set, so the popup and matching flag are handled once.
	/// </summary>
	public void clearCoopQuest() {
		// バトル終了していないなら切断
		if(!mIsBattleEnd) {
			SystemBase<TeamCooperationUIController>.Instance.SingleModePopUp(1);
			LocationEntityBase<Quest>.getInstance().matchingflg = false;	// 野良フラグを外す
		}

		if(mContinueEvent != null) {
			SystemBase<TeamCooperationUIController>.Instance.SetActiveContinueWait(false);
			SystemBase<TeamCooperationUIController>.Instance.SetActiveContinueTimer(false);
			ContinueDialogController.setActive();
			// The room may already be gone when this is reached from syncCheckStep or
			// syncContinue.
			if(mRoom != null) {
				mRoom.detachRoomEvent(mContinueEvent);
			}
			mContinueEvent = null;
		}
		SystemBase<TeamCooperationUIController>.Instance.SetActive(false);
		mIsBattleEnd = true;
		mIsActive = false;
		if(mCurrentEvent != null) {
			mCurrentEvent.mIsActive = false;
		}
		// Clears the loading indicator under this object's hash-code key, the same key
		// sendGameStep uses to raise it.
		LoadBase.isLoading(false, this.GetHashCode());
	}

	// メッセージ受信
	public void onMessage(string eventId, string body)
	{
		// Messages are ignored after clearCoopQuest or a retire deactivates this event. Unknown
		// ids fall through.
		if(!mIsActive) return;

		switch(eventId) {
		case "GameStepNotify":
			onGameStepNotify(body);
			break;
		case "RcvGameStepNotify":
			onRcvGameStepNotify(body);
			break;
		case "BlockEndNotify":
			onBlockEndNotify(body);
			break;
		case "RcvBlockEndNotify":
			onRcvBlockEndNotify(body);
			break;
		case "PatternChatNotify":
			onPatternChatNotify(body);
			break;
		case "RetireNotify":
			onRetireNotify(body);
			break;
		}
	}

	// エラー受信
	public void onError(WSNLibClientError error)
	{
	}

	// レスポンスタイムアウト
	public void onResponseTimeout(WSNLibResponse responseData)
	{
	}


	////////////////////////////////////////////////////////////////
	// ユーザー操作メソッド
	////////////////////////////////////////////////////////////////
	public void startInput() {
		// On this client's turn, replaces the waiting event with a new operate event. If it is
		// already operating, a repeat call only reactivates it and resets its input.
		if(mIsMyTurn && !mIsOperate) {
			mOperateEvent = new RoomEventOperate();
			mCurrentEvent = mOperateEvent;

			if(mWaitingEvent != null) {
				mRoom.detachRoomEvent(mWaitingEvent);
				mWaitingEvent = null;
			}

			mRoom.attachRoomEvent(mCurrentEvent);
			switchChatUI();
		}

		if(mIsOperate) {
			mOperateEvent.mIsActive = true;
			mOperateEvent.resetInput();
		} else {
			// 他プレイヤーの操作待ちに入ったタイミング
			// 待機中のUIに入ったタイミング
			mWaitingEvent.init();

			// 操作の応答チェック
			if(mRoom != null) {
				// While waiting, a timeout is armed for the partner's OperateDataNotify so that a
				// silent partner is detected.
				mRoom.addResponseTimeoutCheck("OperateDataNotify", string.Empty, mRoom.mRoomInfo.responseTimeout);
			}
		}
	}

	// コンテニュー
	public void startContinue()
	{
		// Only the first call creates the event. It pauses the current sub-event, which
		// syncContinue reactivates; this needs update to have set mCurrentEvent.
		if(mContinueEvent == null) {
			mContinueEvent = new RoomEventContinue();
			mRoom.attachRoomEvent(mContinueEvent);
			mCurrentEvent.mIsActive = false;
		}
	}

	// 同期用BattleDataを作成
	private WSUserBCData.ObjBattleData createSyncBattleData()
	{
		BattleSystem battleInst = SystemBase<BattleSystem>.Instance;

		WSUserBCData.ObjBattleData bdata = new WSUserBCData.ObjBattleData();
		bdata.turn = battleInst.mPlChr1Index;

		// プレイヤーユニット
		var playerUnitMax = battleInst.PlList1.Count;
		var playerUnitData = new WSUserBCData.ObjUnitData[playerUnitMax];
		for(int i = 0; i < playerUnitMax; i++) {
			AppCharacter characterObj = battleInst.PlList1[i];
			playerUnitData[i] = new WSUserBCData.ObjUnitData();
			if(characterObj == null) {
				playerUnitData[i].pos = new WSUserBCData.ObjVec3();
				playerUnitData[i].dir = new WSUserBCData.ObjQuot();
			} else {
				playerUnitData[i].pos = new WSUserBCData.ObjVec3(characterObj.transform.position.x, characterObj.transform.position.y, characterObj.transform.position.z);
				playerUnitData[i].dir = new WSUserBCData.ObjQuot(characterObj.transform.rotation.x, characterObj.transform.rotation.y, characterObj.transform.rotation.z, characterObj.transform.rotation.w);
				playerUnitData[i].hp = characterObj.Status.HitPoint;
				playerUnitData[i].useSkillTurn = characterObj.Status.SkillCount;
				playerUnitData[i].skillKeepTurn = characterObj.SPSkillKeepTurn;
			}
		}
		bdata.playerUnit = new WSUserBCData.ObjUnit(playerUnitData);

		// エネミーユニット
		var enemyUnitMax = battleInst.EmList.Count;
		var enemyUnitData = new WSUserBCData.ObjUnitData[enemyUnitMax];
		// Indexed like EmList. A null enemy leaves its count at 0.
		bdata.attackCount = new int[enemyUnitMax];
		for(int i = 0; i < enemyUnitMax; i++) {
			AppCharacter characterObj = battleInst.EmList[i];
			enemyUnitData[i] = new WSUserBCData.ObjUnitData();
			if(characterObj == null) {
				enemyUnitData[i].pos = new WSUserBCData.ObjVec3();
				enemyUnitData[i].dir = new WSUserBCData.ObjQuot();
			} else {
				enemyUnitData[i].pos = new WSUserBCData.ObjVec3(characterObj.transform.position.x, characterObj.transform.position.y, characterObj.transform.position.z);
				enemyUnitData[i].dir = new WSUserBCData.ObjQuot(characterObj.transform.rotation.x, characterObj.transform.rotation.y, characterObj.transform.rotation.z, characterObj.transform.rotation.w);
				enemyUnitData[i].hp = characterObj.Status.HitPoint;
				bdata.attackCount[i] = characterObj.Status.AtkCount;
			}
		}
		bdata.enemyUnit = new WSUserBCData.ObjUnit(enemyUnitData);

		return bdata;
	}

	// 同期用BattleDataを反映
	private void setSyncBattleData(WSUserBCData.ObjBattleData data)
	{
		if(data == null) return;

		BattleSystem battleInst = SystemBase<BattleSystem>.Instance;

		var playerUnits = data.playerUnit != null ? data.playerUnit.unit : null;
		var playerUnitMax = battleInst.PlList1.Count;
		for(int i = 0; i < playerUnitMax; i++) {
			var playerUnitData = playerUnits != null ? playerUnits.ElementAtOrDefault(i) : null;
			if(playerUnitData == null || playerUnitData.pos == null || playerUnitData.dir == null) continue;
			AppCharacter characterObj = battleInst.PlList1[i];
			if(characterObj != null) {
				// Death runs only on a change. For example, local HP 120 and incoming 0 call
				// ExecDead and then set HP to 0, but local HP already 0 triggers nothing.
				if(playerUnitData.hp <= 0 && characterObj.Status.HitPoint != playerUnitData.hp) {
					characterObj.ExecDead();
				}
				characterObj.transform.position = new Vector3((float)playerUnitData.pos.x, (float)playerUnitData.pos.y, (float)playerUnitData.pos.z);
				characterObj.transform.rotation = new Quaternion((float)playerUnitData.dir.x, (float)playerUnitData.dir.y, (float)playerUnitData.dir.z, (float)playerUnitData.dir.w);
				characterObj.Status.HitPoint = playerUnitData.hp;
				characterObj.Status.SkillCount = playerUnitData.useSkillTurn;
				characterObj.SPSkillKeepTurn = playerUnitData.skillKeepTurn;
			}
		}
		var enemyUnits = data.enemyUnit != null ? data.enemyUnit.unit : null;
		var enemyUnitMax = battleInst.EmList.Count;
		for(int i = 0; i < enemyUnitMax; i++) {
			var enemyUnitData = enemyUnits != null ? enemyUnits.ElementAtOrDefault(i) : null;
			if(enemyUnitData == null || enemyUnitData.pos == null || enemyUnitData.dir == null) continue;
			AppCharacter characterObj = battleInst.EmList[i];
			if(characterObj != null) {
				if(enemyUnitData.hp <= 0 && characterObj.Status.HitPoint != enemyUnitData.hp) {
					characterObj.ExecDead();
				}
				characterObj.transform.position = new Vector3((float)enemyUnitData.pos.x, (float)enemyUnitData.pos.y, (float)enemyUnitData.pos.z);
				characterObj.transform.rotation = new Quaternion((float)enemyUnitData.dir.x, (float)enemyUnitData.dir.y, (float)enemyUnitData.dir.z, (float)enemyUnitData.dir.w);
				characterObj.Status.HitPoint = enemyUnitData.hp;
				// A missing or shorter attack-count array leaves the local count untouched.
				if(data.attackCount != null && i < data.attackCount.Length) {
					characterObj.Status.AtkCount = data.attackCount[i];
				}
			}
		}
	}

	////////////////////////////////////////////////////////////////
	// 通信関数
	////////////////////////////////////////////////////////////////
	// ゲーム進行終了通知
	private void onGameStepNotify(string body)
	{
		// Only a client that is not the step sender keeps the order, for syncCheckStep to match
		// against its own step.
		if(!mIsOrderGameStepHost) {
			mRoom.wsLog("[RoomEventBattleCommon] onGameStepNotify");
			var jsonData = WSConnect.parseMessage<WSUserBCData.GameStepNotify>(body);
			if(jsonData != null) {
				mOrderGameStep = jsonData;
			}
		}
	}

	// Rcvゲーム進行終了通知
	private void onRcvGameStepNotify(string body)
	{
		// The host keeps the acknowledgement, and syncCheckStep compares its type and step with
		// what was sent.
		if(mIsOrderGameStepHost) {
			mRoom.wsLog("[RoomEventBattleCommon] onRcvGameStepNotify");
			var jsonData = WSConnect.parseMessage<WSUserBCData.RcvGameStepNotify>(body);
			if(jsonData != null) {
				mOrderRcvGameStep = jsonData;
			}
		}
	}

	// ブロック終了通知
	private void onBlockEndNotify(string body)
	{
mRoom.wsLog("[RoomEventBattleCommon] onBlockEndNotify");
		var jsonData = WSConnect.parseMessage<WSUserBCData.BlockEndNotify>(body);
		if(jsonData != null) {
			// The guest acknowledges at once, echoing the block number. sendRcvBlockEnd does
			// nothing on the host.
			sendRcvBlockEnd(jsonData.block);
		}
	}

	// Rcvブロック終了通知
	private void onRcvBlockEndNotify(string body)
	{
mRoom.wsLog("[RoomEventBattleCommon] onRcvBlockEndNotify");
		var jsonData = WSConnect.parseMessage<WSUserBCData.RcvBlockEndNotify>(body);
		if(jsonData != null) {
			// A parsed acknowledgement is enough, and its block number is not compared.
			mIsSyncBlockEnd = true;
		}
	}


	// 撤退通知受信
	private void onRetireNotify(string body)
	{
		mRoom.wsLog("[RoomEventBattleCommon] onRetireNotify");
		var jsonData = WSConnect.parseMessage<WSUserBCData.RetireNotify>(body);
		if(jsonData != null) {
			// A partner's retire ends the battle here without the continue and UI teardown that
			// clearCoopQuest performs.
			SystemBase<TeamCooperationUIController>.Instance.SingleModePopUp(0);
			// 野良フラグを外す
			LocationEntityBase<Quest>.getInstance().matchingflg = false;
			// バトル終了
			mIsBattleEnd = true;
			mIsActive = false;
			if(mCurrentEvent != null) {
				mCurrentEvent.mIsActive = false;
			}
		}
	}

	private void onPatternChatNotify(string body)
	{
		mRoom.wsLog("[RoomEventBattleCommon] onPatternChatNotify");
		var jsonData = WSConnect.parseMessage<WSUserBCData.PatternChatNotify>(body);
		if(jsonData != null) {		// jsonData.msgIdは通信で送られてきたメッセージId、chrIdは「送信者」キャラ（自分に受ける時には相手キャラ）
			// Hands the message to the battle UI through its fields, and RequestMsg signals it to
			// show.
			SystemBase<WSMatchingBattleUI>.Instance.Resp_Msg_Id = jsonData.msgId;
			SystemBase<WSMatchingBattleUI>.Instance.Resp_Chara_Id = jsonData.chrId;
			SystemBase<WSMatchingBattleUI>.Instance.RequestMsg = true;			// WSMatchingBattleUI.csを参照
		}
	}

	// ゲームステップ同期送信
	public void sendGameStep(int type, int step, bool isSync, bool isHost)
	{
		// Only one step order is handled at a time. Calls are ignored until syncCheckStep clears
		// mIsOrderGameStep.
		if(mRoom != null && mIsOrderGameStep == false) {
			if(isHost) {
				mRoom.wsLog("[RoomEventBattleCommon] sendGameStep");
				var jsonData = new WSUserBCData.GameStepNotify();
				jsonData.vsid = mRoom.mMyVsid;
				jsonData.type = type;
				jsonData.step = step;
				jsonData.isSync = isSync;
				if(isSync) {
					jsonData.bData = createSyncBattleData();
				} else {
					jsonData.bData = null;
				}
				// Expects RcvGameStepNotify within responseTimeout. The host branch of
				// syncCheckStep removes that check on success.
				mRoom.sendMessageResponse<WSUserBCData.GameStepNotify>("GameStepNotify", jsonData, "RcvGameStepNotify", mRoom.mRoomInfo.responseTimeout);
				mOrderGameStep = jsonData;

				mIsOrderGameStepHost = true;	// ステップ進行処理で使う
			} else if(mOrderGameStep == null) {
				mRoom.wsLog("[RoomEventBattleCommon] gamestep response check start");
				// ゲストな場合で､ゲームステップ通知受信してない場合
				// 指示を受けるのを暗黙の応答としてみなして応答チェック
				mRoom.addResponseTimeoutCheck("GameStepNotify", string.Empty, mRoom.mRoomInfo.responseTimeout);
			}
			// Both roles enter the waiting state and show loading until syncCheckStep completes.
			mIsOrderGameStep = true;

			LoadBase.isLoading(true, this.GetHashCode());
		}
	}

	// ゲームステップ同期受信応答送信
	public void sendRcvGameStep(int type, int step)
	{
		// Only a non-sender acknowledges.
		if(mRoom != null && mIsOrderGameStepHost == false) {
			mRoom.wsLog("[RoomEventBattleCommon] sendRcvGameStep");
			var jsonData = new WSUserBCData.RcvGameStepNotify();
			jsonData.vsid = mRoom.mMyVsid;
			jsonData.type = type;
			jsonData.step = step;
			mRoom.sendMessage<WSUserBCData.RcvGameStepNotify>("RcvGameStepNotify", jsonData);
		}
	}

	// ブロック終了通知
	public void sendBlockEnd(int block)
	{
		if(mRoom != null) {
			if(mRoom.mIsOwnHost) {
				mRoom.wsLog("[RoomEventBattleCommon] sendBlockEnd");
				var jsonData = new WSUserBCData.BlockEndNotify();
				jsonData.vsid = mRoom.mMyVsid;
				jsonData.block = block;
				mRoom.sendMessageResponse<WSUserBCData.BlockEndNotify>("BlockEndNotify", jsonData, "RcvBlockEndNotify", mRoom.mRoomInfo.responseTimeout);
			} else if(mIsSyncBlockEnd == false) {
				mRoom.addResponseTimeoutCheck("BlockEndNotify", string.Empty, mRoom.mRoomInfo.responseTimeout);
			}
		}
	}

	// ブロック終了通知受信応答
	public void sendRcvBlockEnd(int block)
	{
		if(mRoom != null && mRoom.mIsOwnHost == false) {
			mRoom.wsLog("[RoomEventBattleCommon] sendRcvBlockEnd");
			var jsonData = new WSUserBCData.RcvBlockEndNotify();
			jsonData.vsid = mRoom.mMyVsid;
			jsonData.block = block;
			mRoom.sendMessage<WSUserBCData.RcvBlockEndNotify>("RcvBlockEndNotify", jsonData);
			mIsSyncBlockEnd = true;
		}
	}

	// コンテニュー操作通知
	public void sendContinue(string continueId, int selected)
	{
		if(mRoom != null) {
			// Only the host forwards a choice here, so a guest call has no effect.
			if(mRoom.mIsOwnHost) {
				if(mContinueEvent != null) {
					mRoom.wsLog("[RoomEventBattleCommon] sendContinue");
					mContinueEvent.sendContinue(continueId, selected);
				}
			}
		}
	}

	// 撤退通知
	public void sendRetire()
	{
		if(mRoom != null) {
			var jsonData = new WSUserBCData.RetireNotify();
			jsonData.vsid = mRoom.mMyVsid;
			mRoom.sendMessage<WSUserBCData.RetireNotify>("RetireNotify", jsonData);
		}
	}

	////////////////////////////////////////////////////////////////
	// 操作系
	////////////////////////////////////////////////////////////////
	// スキル使用
	public void sendSkillUse(int unitId)
	{
		mRoom.wsLog("[RoomEventBattleCommon] sendSkillUse");
		// Commands are forwarded only on this client's turn while an operate event exists. The log
		// line is written even when a command is dropped.
		if(mIsMyTurn) {
			if(mOperateEvent != null) {
				mOperateEvent.sendSkillUse(unitId);
			}
		}
	}

	// ブレイク
	public void sendBreakImpact()
	{
		mRoom.wsLog("[RoomEventBattleCommon] sendBreakImpact");
		if(mIsMyTurn) {
			if(mOperateEvent != null) {
				mOperateEvent.sendBreakImpact();
			}
		}
	}

	// 発射
	public void sendLaunch(WSUserBCData.ObjVec3 dir)
	{
		mRoom.wsLog("[RoomEventBattleCommon] sendLaunch");
		if(mIsMyTurn) {
			if(mOperateEvent != null) {
				mOperateEvent.sendLaunch(dir);
			}
		}
	}

	public void sendPatternChat(int msgId, int chrId)
	{
		mRoom.wsLog("[RoomEventBattleCommon] sendPatternChat");
		// Chat goes out only through the waiting event, meaning while the partner is acting.
		if(mWaitingEvent != null)
		{
			if(mCurrentEvent == mWaitingEvent)
			{
				mWaitingEvent.sendPatternChat(msgId, chrId);
			}
		}
	}


	// ゲームステップ処理の同期(true:完了)
	public bool syncCheckStep(int type, int step)
	{
		// Polled until true. Losing room membership, or having no room, ends the battle through
		// clearCoopQuest, and mIsBattleEnd then makes this return true so the caller cannot stall.
		if(mRoom != null) {
			if(mRoom.mIsRoomIn == false) {
				clearCoopQuest();
			}

			if(mIsOrderGameStep) {
				if(mIsOrderGameStepHost) {
					// Host side: done when the acknowledgement's type and step equal the sent
					// ones. The arguments are not used here.
					if(mOrderGameStep != null && mOrderRcvGameStep != null) {
						if(mOrderGameStep.type == mOrderRcvGameStep.type && mOrderGameStep.step == mOrderRcvGameStep.step) {
							mOrderGameStep = null;
							mOrderRcvGameStep = null;
							mIsOrderGameStep = false;
							mIsOrderGameStepHost = false;
							LoadBase.isLoading(false, this.GetHashCode());
							mRoom.wsLog("[RoomEventBattleCommon] syncGameStep End Host");
							mRoom.removeResponseTimeoutCheck("RcvGameStepNotify");
							return true;
						}
					}
				} else {
					// Guest side: waits for an order with exactly this type and step. An order for
					// another step stays stored and false is returned.
					if(mOrderGameStep != null && mOrderGameStep.type == type && mOrderGameStep.step == step) {
						if(mOrderGameStep.isSync) {
							// 同期
							setSyncBattleData(mOrderGameStep.bData);
						}
						// The acknowledgement is sent only after the snapshot is applied.
						sendRcvGameStep(mOrderGameStep.type, mOrderGameStep.step);
						mOrderGameStep = null;
						mIsOrderGameStep = false;
						LoadBase.isLoading(false, this.GetHashCode());
						mRoom.wsLog("[RoomEventBattleCommon] syncGameStep End Guest");
						mRoom.removeResponseTimeoutCheck("GameStepNotify");
						return true;
					}
				}
			}
		} else {
			clearCoopQuest();
		}
		if(mIsBattleEnd) return true;
		return false;
	}

	// コンテニュー応答取得
	public BattleSystem.eGSTEP syncContinue()
	{
		if(mRoom != null) {
			if(mRoom.mIsRoomIn == false) {
				clearCoopQuest();
			}

			if(mContinueEvent != null && mContinueEvent.mIsSelected) {
				BattleSystem.eGSTEP selectNo = (BattleSystem.eGSTEP)mContinueEvent.mSelected;
				mRoom.detachRoomEvent(mContinueEvent);
				mCurrentEvent.mIsActive = true;

				SystemBase<WSCoopBattle>.Instance.mOperationTimer = mRoom.mRoomInfo.operationTime;
				
				mContinueEvent = null;
				mRoom.removeResponseTimeoutCheck("ContinueNotify");
				mRoom.removeResponseTimeoutCheck("RcvContinueNotify");
				return selectNo;
			}
		} else {
			clearCoopQuest();
		}
		return BattleSystem.eGSTEP.CONTINUE_WAIT;
	}

	// 入力を強制的に終了
	public void forceInputEnd()
	{
		if(mIsOperate) {
			mOperateEvent.forceInputEnd();
		}
	}

	// 入力を一時中断
	public void pauseInput(bool isPause)
	{
		// Has no effect in the waiting state.
		if(mIsOperate) {
			mOperateEvent.mIsActive = !isPause;
		}
	}

	// 入力状態に合わせてチャットメッセージ送信UIを入力の可否に合わせて切り替え
	public void switchChatUI()
	{
		if(mIsOperate)
		{
			WSMatchingBattleUI.chat_state = WSMatchingBattleUI.ChatState.MY_TURN;
		}
		else
		{
			WSMatchingBattleUI.chat_state = WSMatchingBattleUI.ChatState.OTHER_TURN;
		}
	}
}
