/*
 * Mirrors the partner's turn while the local player waits. It applies the partner's streamed aim,
 * launch, skill and break-in messages to the shared battle state. Each operate message sets a
 * target direction, and update eases BattleSystem's drag direction toward it over one operation
 * interval until a launch arrives. A launch message sets the character's facing and direction,
 * stops the easing and clears the response check that each operate message registers again.
 */
using UnityEngine;

/**
 * 待機中ルームイベント処理
 */
public class RoomEventWaiting : IRoomEvent
{
	/// <summary>
	/// Set by the first operate message; until then update does nothing.
	/// </summary>
	private		bool	mIsRcvOperate;
	/// <summary>
	/// Seconds since the last operate message, reset by setTargetDir.
	/// </summary>
	private		float	mInterTime;
	/// <summary>
	/// Set by a received launch. After that, operate messages and easing stop until init clears it.
	/// </summary>
	public		bool	mIsLaunch;
	
	private		Vector3	mTargetDir = new Vector3( 0, 0, 0 );
	
	public RoomEventWaiting()
	{
	}
	
	public Room mRoom { get; set; }
	public bool mIsActive { get; set; }
	
	~RoomEventWaiting()
	{
	}

	/**
	 * 初期化
	 */
	public void init()
	{
		// Starts the timer full and clears both flags, so a new wait begins with no target and no
		// launch.
		WSCoopBattle.Instance.mOperationTimer = mRoom.mRoomInfo.operationTime;
		
		this.mIsRcvOperate = false;
		this.mIsLaunch     = false;
		
		this.mInterTime    = 0.0f;
	}
	
	/**
	 * 更新
	 */
	public void update()
	{
		if (!mIsActive) return;
		
		if( !mIsRcvOperate )	return;
		if( mIsLaunch )	return;
		
		this.mInterTime += Time.deltaTime;
		
		// t is the elapsed fraction of the interval, capped at 1. Because each frame lerps from
		// the current drag direction, it closes faster than linearly. With an interval of 0.1 and
		// 0.02 s frames, t goes 0.2, 0.4, 0.6, 0.8, 1, and the direction equals the target on the
		// fifth frame.
		float t = this.mInterTime / mRoom.mRoomInfo.operationInterval;
		if( t > 1.0f ) t = 1.0f;
		BattleSystem.Instance.DragDir = Vector3.Lerp( BattleSystem.Instance.DragDir, this.mTargetDir, t );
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

#region	メッセージメソッド
	/**
	 * メッセージ受け取り.
	 */
	public void onMessage(string eventId, string body)
	{
		if (!mIsActive) return;
		
		switch (eventId)
		{
		case "OperateDataNotify":		onOperateDataNotify( body );			break;
		case "LaunchNotify":			onLaunchNotify( body );					break;
		case "SkillUseNotify":			onSkillUseNotify( body );				break;
		case "BreakImpactNotify":		onBreakImpactNotify( body );			break;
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

	//------------------------------
	/**
	 * 操作情報受け取りキャラの方向値をセット
	 * @param rcvDir キャラクタの方向情報
	 */
	private void setTargetDir(WSUserBCData.ObjVec3 rcvDir)
	{
		this.mTargetDir.x = (float)rcvDir.x;
		this.mTargetDir.y = (float)rcvDir.y;
		this.mTargetDir.z = (float)rcvDir.z;
		// Restarting the clock gives each new target a full interval of easing from wherever the
		// drag direction is.
		this.mInterTime = 0.0f;
		this.mIsRcvOperate = true;
	}
	/**
	 * 操作情報通知受け取り.
	 */
	private void onOperateDataNotify(string body)
	{
		// Operate data that arrives after the launch is ignored, so the aim is not changed again.
		if( mIsLaunch )	return;
		
		//パース
		WSUserBCData.OperateDataNotify data = WSConnect.parseMessage<WSUserBCData.OperateDataNotify>(body);
		if (data != null)
		{
			//キャラクターへの描画反映
			
			//反映情報をセット(キャラクタの方向値を調整)
			WSCoopBattle.Instance.mOperationTimer = (float)data.time;
			BattleSystem.Instance.MouseButtonInfo = data.mouseInfo;
			setTargetDir( data.dir );
			
			// Each operate message registers the OperateDataNotify response check again with the
			// room's timeout; the launch handler removes it.
			mRoom.addResponseTimeoutCheck("OperateDataNotify", string.Empty, mRoom.mRoomInfo.responseTimeout);
		}
	}
	
	/**
	 * 発射情報通知受け取り.
	 */
	private void onLaunchNotify(string body)
	{
		//パース
		WSUserBCData.LaunchNotify data = WSConnect.parseMessage<WSUserBCData.LaunchNotify>(body);
		if (data != null)
		{
			//キャラクターへの描画反映
			
			AppCharacter chr = BattleSystem.Instance.AlivePlList1[ BattleSystem.Instance.mPlChr1Index ];
			Vector3 dir = new Vector3( (float)data.dir.x, (float)data.dir.y, (float)data.dir.z );
			Quaternion q = new Quaternion();
			// The facing is set directly from the launch direction with world up, overriding any
			// easing in progress.
			q.SetLookRotation ( dir, Vector3.up );
			chr.gameObject.transform.rotation = q;
			
			chr.SetDir( dir );
			
			Debug.Log( "==================================== Launch dir:{0}", dir );
			
			this.mIsLaunch       = true;
			mRoom.removeResponseTimeoutCheck("OperateDataNotify");
		}
	}
	
	/**
	 * スキル使用通知受け取り.
	 */
	private void onSkillUseNotify(string body)
	{
		//パース
		WSUserBCData.SkillUseNotify data = WSConnect.parseMessage<WSUserBCData.SkillUseNotify>(body);
		if (data != null)
		{
			// The unit index comes from the message, so it is bounds-checked against the player
			// list before indexing.
			if( data.useUnitId < 0 || data.useUnitId >= BattleSystem.Instance.PlList1.Count )
			{
				mRoom.wsLog("[RoomEventWaiting] invalid useUnitId : " + data.useUnitId);
				return;
			}
			AppCharacter chr = BattleSystem.Instance.PlList1[ data.useUnitId ];
		}
	}
	
	/**
	 * 割込み通知受け取り.
	 */
	private void onBreakImpactNotify(string body)
	{
		//パース
		WSUserBCData.BreakImpactNotify data = WSConnect.parseMessage<WSUserBCData.BreakImpactNotify>(body);
		if (data != null) {
			// Any parsed break-in message switches the main step to the break-shot demo wait; the
			// body's fields are not used.
			BattleSystem.Instance.OrderMainStep = BattleSystem.eMSTEP.BREAKSHOT_DEMO_WAIT;
		}
	}

  /// <summary>
  /// パターンチャットを送る
  /// </summary>
  /// <param name="msgId">Message identifier.</param>
  /// <param name="chrId">chrId.</param>
	public void sendPatternChat(int msgId, int chrId)
	{
		// Sends nothing when no room is attached.
		if (mRoom != null)
		{
			//データ作成
            WSUserBCData.PatternChatNotify data = new WSUserBCData.PatternChatNotify();
			
			data.vsid = mRoom.mMyVsid;
			data.chrId = chrId;
			data.msgId = msgId;
			
			mRoom.sendMessage<WSUserBCData.PatternChatNotify>("PatternChatNotify", data);
		}
	}
	
}
