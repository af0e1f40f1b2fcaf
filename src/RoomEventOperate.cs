/*
 * Drives the local player's turn in a co-op battle. While operating, it counts down the shared
 * operation timer and streams aim data to the room at a fixed interval, then sends a single
 * launch. Input runs from resetInput, which init calls, until sendLaunch or forceInputEnd sets
 * mIsLaunch. Incoming messages are accepted but not acted on here. The timer itself lives on
 * WSCoopBattle and is refilled from the room's operationTime.
 */
using UnityEngine;

/**
 * 操作中ルームイベント処理
 */
public class RoomEventOperate : IRoomEvent
{
	/// <summary>
	/// Set by resetInput. While it is false, update keeps the timer pinned at the full operation
	/// time.
	/// </summary>
	public	bool	mIsStartOperate;
	/// <summary>
	/// Once set, update, sendOperateData and sendLaunch all stop acting.
	/// </summary>
	public	bool	mIsLaunch;
	/// <summary>
	/// Seconds since the last operate send; the remainder past each interval is carried over.
	/// </summary>
	private	float	mOperateSendCounter;
	
	public RoomEventOperate()
	{
	}
	
	public Room mRoom { get; set; }
	public bool mIsActive { get; set; }
	
	~RoomEventOperate()
	{
	}

	/**
	 * 初期化
	 */
	public void init()
	{
		resetInput();
	}
	
	/**
	 * 更新
	 */
	public void update()
	{
		if (!mIsActive) return;
		
		WSCoopBattle wsCoopBattle = WSCoopBattle.Instance;
		
		if( !this.mIsStartOperate ) {
			// Before input starts, the timer is held full so the countdown begins from
			// operationTime.
			WSCoopBattle.Instance.mOperationTimer = mRoom.mRoomInfo.operationTime;
		} else if( !this.mIsLaunch ) {
			//タイマー処理
			wsCoopBattle.mOperationTimer = wsCoopBattle.mOperationTimer - Time.deltaTime;
			// When time runs out, the character is aimed along its current facing and the timer
			// clamps at zero. Sends keep going until a launch.
			if( 0 > wsCoopBattle.mOperationTimer ) {
				AppCharacter chr = BattleSystem.Instance.AlivePlList1[ BattleSystem.Instance.mPlChr1Index ];
				chr.SetDir ( chr.gameObject.transform.rotation * Vector3.forward );
				wsCoopBattle.mOperationTimer = 0;
			}
			this.mOperateSendCounter += Time.deltaTime;
			// Subtracting the interval instead of zeroing keeps the average rate steady. With an
			// interval of 0.1 and 0.06 s frames, the counter reads 0.06, then 0.12 (send, leaving
			// 0.02), then 0.08, then 0.14 (send).
			if( this.mOperateSendCounter >= mRoom.mRoomInfo.operationInterval ) {
				this.mOperateSendCounter -= mRoom.mRoomInfo.operationInterval;
				this.sendOperateData();
			}
		}
	}

#region RoomServerメソッド
	/**
	 * ルーム作成通知.
	 */
	public void onRoomCreate()
	{
	}
	
	/**
	 * ルーム参加通知.
	 */
	public void onRoomIn(Room.RoomMember memberData)
	{
	}
	
	/**
	 * ルーム削除通知.
	 */
	public void onRoomDestroy(Room.RoomMember memberData, Room.RoomDestroyReason reason)
	{
	}
#endregion

#region メッセージメソッド
	/**
	 * メッセージ受け取り.
	 */
	public void onMessage(string eventId, string body)
	{
		if (!mIsActive) return;
		
		switch (eventId)
		{
		}
	}

	/**
	 * エラー通知.
	 */
	public void onError(WSNLibClientError error)
	{
	}

	/**
	 * 応答チェックタイムアウト.
	 */
	public void onResponseTimeout(WSNLibResponse responseData)
	{
	}
#endregion

	/**
	 * 操作情報送信.
	 */
	public void sendOperateData()
	{
		if( this.mRoom == null )	return;
		// No operate data is sent after a launch.
		if( this.mIsLaunch )	return;
		
		//データ作成
		WSUserBCData.OperateDataNotify	data = new WSUserBCData.OperateDataNotify();
		BattleSystem	battleSystem = BattleSystem.Instance;
		
		data.vsid	= mRoom.mMyVsid;
		data.chrId	= battleSystem.mPlChr1Index;
		data.dir	= new WSUserBCData.ObjVec3( battleSystem.DragDir.x, battleSystem.DragDir.y, battleSystem.DragDir.z );
		data.mouseInfo = battleSystem.MouseButtonInfo;
		// The remaining time goes along so the waiting side copies the same countdown.
		data.time	= (float)WSCoopBattle.Instance.mOperationTimer;
		
		mRoom.sendMessage<WSUserBCData.OperateDataNotify>("OperateDataNotify", data);
	}

	/**
	 * 発射情報送信.
	 */
	public void sendLaunch(WSUserBCData.ObjVec3 dir)
	{
		if( this.mRoom == null )	return;
		if( this.mIsLaunch )	return;
		
		Room.RoomMember myMember = mRoom.getMyRoomMember();
		if (myMember != null){
			//データ作成
			WSUserBCData.LaunchNotify data = new WSUserBCData.LaunchNotify();
			BattleSystem	battleSystem = BattleSystem.Instance;
			
			data.vsid = myMember.mVsid;
			data.chrId = battleSystem.mPlChr1Index;
			data.dir = dir;
			
			mRoom.sendMessage<WSUserBCData.LaunchNotify>("LaunchNotify", data);
			
			// Launch is one-shot: these flags stop the countdown and any further operate or launch
			// sends. Nothing is sent or set if our member record is missing.
			this.mIsLaunch = true;
			this.mIsStartOperate = false;
		}
	}
	
	/**
	 * スキル使用送信.
	 */
	public void sendSkillUse(int unitId)
	{
		if (mRoom != null)
		{
			//データ作成
			WSUserBCData.SkillUseNotify data = new WSUserBCData.SkillUseNotify();
			
			data.vsid = mRoom.mMyVsid;
			data.useUnitId = unitId;
			
			mRoom.sendMessage<WSUserBCData.SkillUseNotify>("SkillUseNotify", data);
		}
	}
	
	/**
	 * 割込み送信.
	 */
	public void sendBreakImpact()
	{
		if (mRoom != null)
		{
			//データ作成
			WSUserBCData.BreakImpactNotify data = new WSUserBCData.BreakImpactNotify();
			
			data.vsid = mRoom.mMyVsid;
			
			mRoom.sendMessage<WSUserBCData.BreakImpactNotify>("BreakImpactNotify", data);
		}
	}
	
	/**
	 * 入力強制終了.
	 */
	public void forceInputEnd()
	{
		// Ends input the same way a launch does, but sends nothing.
		this.mIsLaunch       = true;
		this.mIsStartOperate = false;
	}
	
	/**
	 * スロモ入力時間が切れた場合リセット.
	 */
	public void resetInput()
	{
		// Needs mRoom and its room info set before init runs.
		WSCoopBattle.Instance.mOperationTimer = mRoom.mRoomInfo.operationTime;
		mIsStartOperate = true;
	}
}
