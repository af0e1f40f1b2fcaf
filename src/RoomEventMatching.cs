/*
 * Handles room traffic while players are being matched before a quest, as an IRoomEvent that a
 * Room drives through its notification and message callbacks. When the room is created on a
 * client, or a member joins on the host, it announces itself with RoomInNotify, sends its own
 * profile and asks the room for its info. Incoming messages are dispatched by event id only while
 * mIsActive is set. Profile data from a known member goes to the player view, and ready notices
 * mark that member ready. Room teardown becomes a disconnect or room-out flag on the
 * CheckStartMenu, and the UI acts on that flag.
 */
using UnityEngine;

/**
 * スタートメニューイベント処理
 */
public class RoomEventMatching : IRoomEvent
{
	/// <summary>
	/// Start menu that gets the teardown flags and whose status supplies the outgoing profile. It
	/// may be null, in which case flag setting and profile sending are both skipped.
	/// </summary>
	private CheckStartMenu mUI;
	
	public RoomEventMatching( CheckStartMenu UIObject )
	{
		this.mUI = UIObject;
	}
	
	/// <summary>
	/// Must be assigned before any room notification arrives, since those callbacks dereference it
	/// without a check; only the send methods test it for null.
	/// </summary>
	public Room mRoom { get; set; }
	/// <summary>
	/// Gates update and onMessage only; room notifications and the send methods still run when it
	/// is false.
	/// </summary>
	public bool mIsActive { get; set; }
	
	~RoomEventMatching()
	{
	}

	/**
	 * 初期化
	 */
	public void init()
	{
	}
	
	/**
	 * 更新
	 */
	public void update()
	{
		if (!mIsActive)
		{
			return;
		}
	}
	
#region RoomServerメソッド
	/**
	 * ルーム作成通知.
	 */
	public void onRoomCreate()
	{
		// Only the client side introduces itself here, and the host does the same in onRoomIn. So
		// whichever side has just paired up sends RoomInNotify, then its profile, then the room
		// info request, in that order.
		mRoom.wsLog("[RoomEventMatching] onRoomCreate");
		//自分がクライアント側の場合のみ、ルームINを送る.
		if (!mRoom.mIsOwnHost)
		{
			//完了報告後にリスナー登録
			sendRoomIn();
			//マッチング画面に自分の情報を送る
			sendMatchingUserData();
			//ルーム情報を送信
			mRoom.roomInfoRequest();
		}
	}
	
	/**
	 * ルーム参加通知.
	 */
	public void onRoomIn(Room.RoomMember memberData)
	{
		// Mirror of onRoomCreate for the host, which learns of the guest through this notification
		// and only then sends its own introduction.
		mRoom.wsLog("[RoomEventMatching] onRoomIn");
		//自分がサーバー側のみ送る
		if( mRoom.mIsOwnHost )
		{
			//完了報告後にリスナー登録
			sendRoomIn();
			//マッチング画面に自分の情報を送る
			sendMatchingUserData();
			//ルーム情報を送信
			mRoom.roomInfoRequest();
		}
	}
	
	/**
	 * ルーム削除通知.
	 */
	public void onRoomDestroy(Room.RoomMember memberData, Room.RoomDestroyReason reason)
	{
		mRoom.wsLog("[RoomEventMatching] onRoomDestroy " + reason.ToString());
		// With no menu there is nothing to flag, so the reason is only logged.
		if (mUI != null)
		{
			// In a friend connection, a normal or applicationQuit destruction counts as the user's
			// own disconnect, and any other reason means being put out of the room. Outside a
			// friend connection every reason becomes a disconnect.
			if (mUI.mIsFriendConnect)
			{
				if (reason == Room.RoomDestroyReason.normal ||
					reason == Room.RoomDestroyReason.applicationQuit)
				{
							
					//切断入力した場合
					mUI.mIsDisconnectOrder = true;
				}
				else
				{
					//それ以外はルームアウト
					mUI.mIsFriendRoomOutOrder = true;
				}
			}
			else
			{
				//切断入力した場合
				mUI.mIsDisconnectOrder = true;
			}
		}
	}
#endregion
	
#region メッセージメソッド
	/**
	 * メッセージ受け取り.
	 */
	public void onMessage(string eventId, string body)
	{
		// Messages that arrive while inactive are dropped, not queued; unknown event ids are
		// ignored below.
		if (!mIsActive)
		{
			return;
		}
		
		switch (eventId)
		{
		case "MatchingUserDataNotify":
			onUserDataNotify(body);
			break;
			
		case "QuestReadyNotify":
			onQuestReadyNotify(body);
			break;
			
		case "QuestStartNotify":
			onQuestStartNotify(body);
			break;
		}
	}

	/**
	 * エラー通知.
	 */
	public void onError(WSNLibClientError error)
	{
		mRoom.wsLog("[RoomEventMatching] onError");
		
	}

	/**
	 * 応答チェックタイムアウト.
	 */
	public void onResponseTimeout(WSNLibResponse responseData)
	{
		mRoom.wsLog("[RoomEventMatching] onResponseTimeOut");
		//表示側でintervalチェックしてリクエストを送る
	}
#endregion
	
	/**
	 * マッチングユーザーデータ受け取り.
	 */
	private void onUserDataNotify(string body)
	{
		mRoom.wsLog("[RoomEventMatching] onUserDataNotify");
		mRoom.wsLog(body);
		
		//パース
		WSUserBCData.MatchingUserDataNotify data = WSConnect.parseMessage<WSUserBCData.MatchingUserDataNotify>(body);
		// A null result means the body did not parse, and it is logged together with the raw body.
		if (data != null)
		{
			//存在するroomメンバーかチェック
			Room.RoomMember rMember = mRoom.getRoomMember(data.vsid);
			// Only data from a vsid that is in the room is accepted, and it is written to slot 1
			// of the player view whatever the sender.
			if (rMember != null)
			{
				WSMatchingView.Instance.mPlayerView[1] = data;
			}
			else
			{
				mRoom.wsLog("[RoomEventMatching] not room member : " + data.vsid);
			}
		}
		else
		{
			mRoom.wsLog("[RoomEventMatching] parse Error : " + body);
		}
	}
	
	/**
	 * ゲーム開始準備受け取り.
	 */
	private void onQuestReadyNotify(string body)
	{
		mRoom.wsLog("[RoomEventMatching] onQuestReadyNotify");
		//パース
		WSUserBCData.QuestReadyNotify data = WSConnect.parseMessage<WSUserBCData.QuestReadyNotify>(body);
		if (data != null)
		{
			//存在するroomメンバーかチェック
			Room.RoomMember rMember = mRoom.getRoomMember(data.vsid);
			// Only the sender's member record changes; nothing else reacts to the ready notice
			// here.
			if (rMember != null)
			{
				rMember.mIsReady = true;
			}
			else
			{
				mRoom.wsLog("[RoomEventMatching] not room member : " + data.vsid);
			}
		}
		else
		{
			mRoom.wsLog("[RoomEventMatching] parse Error : " + body);
		}
	}

	/**
	 * ゲーム開始準備受け取り.
	 */
	private void onQuestStartNotify(string body)
	{
		mRoom.wsLog("[RoomEventMatching] onQuestStartNotify");
		//パース
		WSUserBCData.QuestReadyNotify data = WSConnect.parseMessage<WSUserBCData.QuestReadyNotify>(body);
		if (data != null)
		{
			//存在するroomメンバーかチェック
			Room.RoomMember rMember = mRoom.getRoomMember(data.vsid);
			if (rMember != null)
			{
				rMember.mIsReady = true;
			}
			else
			{
				mRoom.wsLog("[RoomEventMatching] not room member : " + data.vsid);
			}
		}
		else
		{
			mRoom.wsLog("[RoomEventMatching] parse Error : " + body);
		}
	}
	
	
	/**
	 * マッチングユーザーデータ送信.
	 */
	public void sendMatchingUserData()
	{
		// Both are needed: the room to send through, and the menu for the status that fills the
		// profile.
		if (mRoom != null && mUI != null)
		{
			mRoom.wsLog("[RoomEventMatching] sendMatchingUserData");

			PublicStatus status = mUI.status;
			
			// With no status nothing is sent, so the partner has no profile until a later call.
			if (status != null)
			{
				//一応、毎回newする
				WSUserBCData.MatchingUserDataNotify data = WSMatchingView.Instance.mPlayerView[0];
				// A fresh notify object is built on every call, so no field from an earlier send
				// survives.
				data = new WSUserBCData.MatchingUserDataNotify();
				data.vsid = mRoom.mMyVsid;								//自身のVsid
				data.gameuserId = ParameterUserProfile.OwnerProfile.gameuserId;
				
				data.unit1 = new WSUserBCData.ObjUnitView();
				// unit1 carries the leader and unit2 the sub unit, each as inventory id and level.
				data.unit1.id = status.mInventoryIdLeader;
				data.unit1.level = status.mLevelLeader;

				data.unit2 = new WSUserBCData.ObjUnitView();
				data.unit2.id = status.mInventoryIdSub;
				data.unit2.level = status.mLevelSub;

				data.name = status.mUserName;
				data.lsId = status.mLeaderSkillId;

				data.hp = status.mHpTotal;
				data.attack = status.mAttackTotal;

				//送信
				mRoom.sendMessage<WSUserBCData.MatchingUserDataNotify>("MatchingUserDataNotify", data);
			}
		}
	}
	
	/**
	 * ゲーム開始準備送信.
	 */
	public void sendQuestReady()
	{
		// Without a room nothing is sent or marked.
		if (mRoom != null)
		{
			mRoom.wsLog("[RoomEventMatching] sendQuestReady");
			
			//自分がready
			Room.RoomMember myMember = mRoom.getMyRoomMember();
			if (myMember != null)
			{
				// The local record is marked ready before sending, matching what the receiver sets
				// on its copy. With no member record for our vsid, nothing is marked or sent.
				myMember.mIsReady = true;
				
				WSUserBCData.QuestReadyNotify data = new WSUserBCData.QuestReadyNotify();
				data.vsid = mRoom.mMyVsid;

				//送信
				mRoom.sendMessage<WSUserBCData.QuestReadyNotify>("QuestReadyNotify", data);
			}
			else
			{
				mRoom.wsLog("[RoomEventMatching] not my room member data: " + mRoom.mMyVsid);
			}
		}
	}

	/**
	 * ゲーム開始準備送信.
	 */
	public void sendQuestStart()
	{
		if (mRoom != null)
		{
			mRoom.wsLog("[RoomEventMatching] sendQuestStart");
			
			// Carries only the sender's vsid.
			WSUserBCData.QuestStartNotify data = new WSUserBCData.QuestStartNotify();
			data.vsid = mRoom.mMyVsid;

			//送信
			mRoom.sendMessage<WSUserBCData.QuestStartNotify>("QuestStartNotify", data);
		}
	}

	/**
	 * ルームイン送信.
	 */
	public void sendRoomIn()
	{
		if (mRoom != null)
		{
			mRoom.wsLog("[RoomEventMatching] sendRoomIn");
			
			// The room id is sent together with the vsid.
			WSUserBCData.RoomInNotify data = new WSUserBCData.RoomInNotify();
			data.vsid = mRoom.mMyVsid;
			data.roomId = mRoom.mRoomId;
			
			//送信
			mRoom.sendMessage<WSUserBCData.RoomInNotify>("RoomInNotify", data);
		}
	}
}
