/*
 * Runs the continue-or-retire decision for both clients. The host counts down the continue time,
 * broadcasts the remaining time at each interval, and sends a forced selection when time runs out.
 * The guest stores a ContinueNotify and acknowledges it with the same id, which the host accepts
 * only if it matches. mIsSelected becomes true on the guest when the choice arrives, and on the
 * host after the acknowledgement or the timeout; RoomEventBattleCommon polls it.
 */
using UnityEngine;

public class RoomEventContinue : IRoomEvent
{
	/// <summary>
	/// Stays -1 until a choice is made.
	/// </summary>
	public int mSelected = -1;
	public bool mIsSelected = false;
	/// <summary>
	/// While false, the host keeps resetting the timer to the full continue time.
	/// </summary>
	public bool mIsStartOperate = true;
	/// <summary>
	/// Seconds accumulated since the last time broadcast.
	/// </summary>
	private float mOperateSendCounter = 0.0f;

	public string mContinueId;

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
	
	public RoomEventContinue()
	{
	}
	
	~RoomEventContinue()
	{
	}
	
	////////////////////////////////////////////////////////////////
	// IRoomEventの実装
	////////////////////////////////////////////////////////////////
	// 初期化
	public void init()
	{
		SystemBase<WSCoopBattle>.Instance.mContinueOperationTimer = mRoom.mRoomInfo.continueTime;
		// A 24-character random id tags this round so that acknowledgements from other rounds are
		// rejected.
		mContinueId = Utility.GetRandomString(24);
	}

	// 更新
	public void update()
	{
		if(!mIsActive) return;

		if(mRoom != null) {
			// Only the host runs the clock. Guests get the time from ContinueOperateNotify.
			if(mRoom.mIsOwnHost) {
				var wscoop = SystemBase<WSCoopBattle>.Instance;
				if(mIsStartOperate == false) {
					wscoop.mContinueOperationTimer = mRoom.mRoomInfo.continueTime;
				} else {
					if(mIsSelected == false) {
						// ここから時間切れの処理
						wscoop.mContinueOperationTimer -= Time.deltaTime;
						if(wscoop.mContinueOperationTimer < 0.0f) {
							// 時間切れ
							wscoop.mContinueOperationTimer = 0.0f;
							mSelected = 19;
							mIsSelected = true;
							// 強制的に撤退
							sendContinue(mContinueId, mSelected);
						}

						mOperateSendCounter += Time.deltaTime;
						if(mOperateSendCounter >= mRoom.mRoomInfo.operationInterval) {
							// Keeps the remainder: with an interval of 1.0 and the counter at
							// 1.02, it sends and keeps 0.02, so the broadcast rate does not drift.
							// After a timeout, sendContinueOperate sends nothing.
							mOperateSendCounter -= mRoom.mRoomInfo.operationInterval;
							sendContinueOperate();
						}
					}
				}
			}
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
	}
	
	// メッセージ受信
	public void onMessage(string eventId, string body)
	{
		if(!mIsActive) return;

		switch(eventId) {
		case "ContinueNotify":
			onContinueNotify(body);
			break;
		case "RcvContinueNotify":
			onRcvContinueNotify(body);
			break;
		case "ContinueOperateNotify":
			onContinueOperateNotify(body);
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
	// 通信関数
	////////////////////////////////////////////////////////////////
	private void onContinueNotify(string body)
	{
		// Only guests accept a choice.
		if(mRoom.mIsOwnHost) return;
			
		mRoom.wsLog("[RoomEventContinue] onContinueNotify");
		var jsonData = WSConnect.parseMessage<WSUserBCData.ContinueNotify>(body);
		if(jsonData != null) {
			mContinueId = jsonData.cid;
			mSelected = jsonData.select;
			mIsSelected = true;
			// RcvContinueNotifyを応答
			sendRcvContinue(jsonData.cid);
		}
	}

	private void onRcvContinueNotify(string body)
	{
		if(!mRoom.mIsOwnHost) return;
			
		mRoom.wsLog("[RoomEventContinue] onRcvContinueNotify");
		var jsonData = WSConnect.parseMessage<WSUserBCData.RcvContinueNotify>(body);
		// An acknowledgement carrying a different id is ignored.
		if(jsonData != null && jsonData.cid == mContinueId) {
			mIsSelected = true;
		}
	}

	private void onContinueOperateNotify(string body)
	{
mRoom.wsLog("[RoomEventContinue] onContinueOperateNotify");
		var jsonData = WSConnect.parseMessage<WSUserBCData.ContinueOperateNotify>(body);
		if(jsonData != null) {
			// The guest's displayed timer follows the host's value.
			SystemBase<WSCoopBattle>.Instance.mContinueOperationTimer = (float)jsonData.time;
		}
	}

	// コンテニュー操作通知
	public void sendContinueOperate()
	{
		if(mRoom != null) {
			if(!mIsSelected) {
				var jsonData = new WSUserBCData.ContinueOperateNotify();
				jsonData.vsid = mRoom.mMyVsid;
				jsonData.time = SystemBase<WSCoopBattle>.Instance.mContinueOperationTimer;
				mRoom.sendMessage<WSUserBCData.ContinueOperateNotify>("ContinueOperateNotify", jsonData);
			}
		}
	}

	// コンテニュー選択通知
	public void sendContinue(string continueId, int selected)
	{
		// The host records the id and choice, and expects RcvContinueNotify within
		// responseTimeout.
		if(mRoom != null) {
			if(mRoom.mIsOwnHost) {
				mRoom.wsLog("[RoomEventContinue] sendContinue");
				var jsonData = new WSUserBCData.ContinueNotify();
				jsonData.vsid = mRoom.mMyVsid;
				jsonData.cid = continueId;
				jsonData.select = selected;
				mContinueId = continueId;
				mSelected = selected;
				mRoom.sendMessageResponse<WSUserBCData.ContinueNotify>("ContinueNotify", jsonData, "RcvContinueNotify", mRoom.mRoomInfo.responseTimeout);
			} else {
				// ゲストな場合で､コンティニュー通知受信してない場合
				// 指示を受けるのを暗黙の応答としてみなして応答チェック
				if(!mIsSelected) {
					mRoom.addResponseTimeoutCheck("ContinueNotify", string.Empty, mRoom.mRoomInfo.responseTimeout);
				}
			}
		}
	}

	public void sendRcvContinue(string continueId)
	{
		if(mRoom != null) {
			// Only guests acknowledge.
			if(!mRoom.mIsOwnHost) {
				mRoom.wsLog("[RoomEventContinue] sendRcvContinue");
				var jsonData = new WSUserBCData.RcvContinueNotify();
				jsonData.vsid = mRoom.mMyVsid;
				jsonData.cid = continueId;
				mRoom.sendMessage<WSUserBCData.RcvContinueNotify>("RcvContinueNotify", jsonData);
			}
		}
	}
}
