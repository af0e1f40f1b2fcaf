/*
 * Singleton front end that the battle code uses to talk to a co-op partner. On Start it adopts the
 * room left by the co-op lobby if the current quest is a matched one, attaches a
 * RoomEventBattleCommon to it, and from then on updates the room each frame. Most methods forward
 * to that event object and do nothing, or return false, when it is absent. The sync methods
 * instead fall back to clearCoopBattle and return a value that lets the battle move on as single
 * play.
 */
using UnityEngine;
using WSUserBCData;

public class WSCoopBattle : SystemBase<WSCoopBattle>
{
	Room mRoom;
	
	/// <summary>
	/// Seconds left in the current input turn. The operate handler counts it down and the waiting
	/// handler overwrites it from received data.
	/// </summary>
	public float mOperationTimer;
	public float mContinueOperationTimer;
	
	public bool mIsInputFlg;
	
	private RoomEventBattleCommon	mBattleCommonEvent;
	
	/// <summary>
	/// The turn, operate, continue and order flags all read false when no battle event is attached.
	/// </summary>
	public bool mIsMyTurn {
		get
		{
			return (mBattleCommonEvent != null) ? mBattleCommonEvent.mIsMyTurn : false;
		}
	}
	
	public bool mIsOperate {
		get
		{
			return (mBattleCommonEvent != null) ? mBattleCommonEvent.mIsOperate : false;
		}
	}
	
	public bool mIsContinue {
		get
		{
			return (mBattleCommonEvent != null) ? mBattleCommonEvent.mIsContinue : false;
		}
	}
	
	public bool mIsHost {
		get
		{
			return (mRoom != null) ? mRoom.mIsOwnHost : false;
		}
	}
	
	public bool mIsOrderGameStep {
		get
		{
			return (mBattleCommonEvent != null) ? mBattleCommonEvent.mIsOrderGameStep : false;
		}
	}
	
	void Start () {
		// The check-start room is handed on through the co-op status; a matched quest plays on in it.
		Room room = APEvent_Lobby_Coop.CurrentStatus.mClient;
		Quest quest = LocationEntityBase<Quest>.getInstance();
		// Co-op is set up only for a matched quest whose room is already entered. Otherwise mRoom
		// stays null and every forwarder does nothing.
		if( quest != null && quest.matchingflg && room != null && room.mIsRoomIn )
		{
			mRoom = room;
			// If the returned event is not a RoomEventBattleCommon, the cast gives null and the
			// forwarders stay inert.
			mBattleCommonEvent = mRoom.attachRoomEvent( new RoomEventBattleCommon(), true ) as RoomEventBattleCommon;
		}
	}
	
	void Update () 
	{
		if (mRoom != null)
		{
			//ルームの処理
			mRoom.update();
		}
	}

	void OnApplicationPause()
	{
	}
	
	void OnApplicationQuit()
	{
		//アプリが強制終了された場合、途中切断への対応ができず以降繋がらなくなる。
		if (mRoom != null)
		{
			// Requests room destruction with the applicationQuit reason while the app is still
			// running.
			mRoom.requestDestroyRoom(Room.RoomDestroyReason.applicationQuit);
		}
		Logger.Write(LoaderSetting.LoggerType.WS_NETWORK, "disconnectByTaskKill");
	}
	
	public bool isMyChara( int chrIdx )
	{
		return (mBattleCommonEvent != null) ? mBattleCommonEvent.isMyChara( chrIdx ) : false;
	}
	
	public void startInput()
	{
		if (mBattleCommonEvent != null)
		{
			mBattleCommonEvent.startInput();
			mIsInputFlg = true;
			// The co-op UI is shown only when input actually starts on an attached event.
			TeamCooperationUIController.Instance.SetActive( true );
		}
	}
	
	public void endInput()
	{
		mIsInputFlg = false;
		// Clears the flag and hides the UI even without a room.
		TeamCooperationUIController.Instance.SetActive( false );
	}
	
	public void startContinue()
	{
		if (mBattleCommonEvent != null)
		{
			mBattleCommonEvent.startContinue();
		}
	}
	
	public void sendContinue( string continueId, BattleSystem.eGSTEP selected )
	{
		if (mBattleCommonEvent != null)
		{
			mBattleCommonEvent.sendContinue( continueId, ( int )selected );
		}
	}
	
	public enum SyncStepType
	{
		GAME_STEP	= 0,
		MAIN_STEP	= 1,
	};
	
	public void sendGameStep( BattleSystem.eGSTEP step, bool isSync, bool isHost )
	{
		if (mBattleCommonEvent != null)
		{
			// Game and main steps go through the same sendGameStep call, told apart by the
			// SyncStepType value as the first argument.
			mBattleCommonEvent.sendGameStep( (int)SyncStepType.GAME_STEP, (int)step, isSync, isHost );
		}
	}
	
	public void sendMainStep( BattleSystem.eMSTEP step, bool isSync, bool isHost )
	{
		if (mBattleCommonEvent != null)
		{
			mBattleCommonEvent.sendGameStep( (int)SyncStepType.MAIN_STEP, (int)step, isSync, isHost );
		}
	}
	
	/// <summary>
	/// Starts at -1, so the first call sends for any block other than -1.
	/// </summary>
	private int mLastBlock = -1;
	
	public void sendBlockEnd( int block )
	{
		// Repeats of the same block send only once. For example, 3 then 3 sends once, then 4 sends
		// again. Going back to an earlier number also sends, since only the last one is kept.
		if( mLastBlock != block ){
			mLastBlock = block;
			
			if(mBattleCommonEvent != null)
			{
				mBattleCommonEvent.sendBlockEnd( block );
			}
		}
	}
	
	public void sendRetire()
	{
		if(mBattleCommonEvent != null)
		{
			mBattleCommonEvent.sendRetire();
		}
	}
	
	public void sendLaunch( Vector3 dir )
	{
		if (mBattleCommonEvent != null)
		{
			mBattleCommonEvent.sendLaunch( new WSUserBCData.ObjVec3( dir.x, dir.y, dir.z ) );
		}
	}
	
	public void sendSkillUse( AppCharacter chr )
	{
		if( mBattleCommonEvent != null ){
			int	playerCount = BattleSystem.Instance.PlList1.Count;
			for( int i = 0; i < playerCount; i++ ){
				// The skill is sent as the character's index in PlList1, which the waiting side
				// bounds-checks; a character not in the list sends nothing.
				if( BattleSystem.Instance.PlList1[ i ] == chr ){
					mBattleCommonEvent.sendSkillUse( i );
					break;
				}
			}
			
		}
	}
	
	public void sendBreakImpact()
	{
		if( mBattleCommonEvent != null ){
			mBattleCommonEvent.sendBreakImpact();
		}
	}

	public void sendPatternChat(int msgId, int chrId)
	{
		if (mBattleCommonEvent != null)
		{
			mBattleCommonEvent.sendPatternChat(msgId, chrId);
		}
	}

	public void requestRoomOut()
	{
		if (mRoom != null)
		{
			mRoom.roomOutRequest(Room.RoomDestroyReason.normal);
		}
	}
	
	public void endQuest()
	{
		if( mBattleCommonEvent != null )
		{
			mBattleCommonEvent.mIsBattleEnd = true;
		}
	}
	
	public bool syncCheckStep(SyncStepType type, int step)
	{
		// A real sync needs both the event and the room.
		if( mBattleCommonEvent != null && mRoom != null)
		{
			return mBattleCommonEvent.syncCheckStep( ( int )type, step );
		}
		
		//ここにこないはず
		clearCoopBattle();
		
		//次へ行かせたいのでtrue
		return true;
	}
	
	public BattleSystem.eGSTEP syncContinue()
	{
		if( mBattleCommonEvent != null && mRoom != null)
		{
			return mBattleCommonEvent.syncContinue();
		}

		//ここにこないはず
		clearCoopBattle();
		
		//会話を抜けたいのでCONTINUE_WAITを返却
		return BattleSystem.eGSTEP.CONTINUE_WAIT;
	}
	
	
	public BattleSystem.eGSTEP syncBlockEnd()
	{
		//リストにあれば一定時間削除、必要ならレスポンスチェック処理追加
		if (mBattleCommonEvent != null && mRoom != null)
		{
			// Battle end takes priority over the block sync. Both paths clear the two block-end
			// response checks before moving to the next block; otherwise the main step keeps
			// running until synced.
			if( mBattleCommonEvent.mIsBattleEnd ){
				mRoom.removeResponseTimeoutCheck("BlockEndNotify");		//完了報告BlockEndNotifyレスポンスチェック解除
				mRoom.removeResponseTimeoutCheck("RcvBlockEndNotify");	//完了報告BlockEndNotifyレスポンスチェック解除
				return BattleSystem.eGSTEP.NEXT_BLOCK;
			} else if( mBattleCommonEvent.mIsSyncBlockEnd ){
				// The flag is consumed so that the next block waits for its own sync.
				mBattleCommonEvent.mIsSyncBlockEnd = false;
				mRoom.removeResponseTimeoutCheck("BlockEndNotify");		//完了報告BlockEndNotifyレスポンスチェック解除
				mRoom.removeResponseTimeoutCheck("RcvBlockEndNotify");	//完了報告BlockEndNotifyレスポンスチェック解除
				return BattleSystem.eGSTEP.NEXT_BLOCK;
			} else {
				return BattleSystem.eGSTEP.MAIN;
			}
		}
		else
		{
			// With no co-op state, the battle goes on to the next block by itself.
			clearCoopBattle();
			return BattleSystem.eGSTEP.NEXT_BLOCK;
		}
	}
	
	/**
	 * 入力中の操作を強制終了.
	 */
	public void forceInputEnd()
	{
		// The input UI is closed first, even when no event is attached.
		endInput();
		
		if (mBattleCommonEvent != null )
		{
			mBattleCommonEvent.forceInputEnd();
		}
	}
	
	/**
	 * 入力ポーズ
	 */
	public void pauseInput( bool isPause )
	{
		if( null != mBattleCommonEvent ){
			mBattleCommonEvent.pauseInput( isPause );
			// The UI is hidden both when pausing and when resuming.
			TeamCooperationUIController.Instance.SetActive( false );
		}
	}

	public void switchChatUI()
	{
		if( null != mBattleCommonEvent ){
			mBattleCommonEvent.switchChatUI();
		}
	}

	public void clearCoopBattle()
	{
		if (mBattleCommonEvent != null )
		{
			mBattleCommonEvent.clearCoopQuest();
		}
		else
		{
			// Fallback when there is no battle event. A matched quest is switched to single play
			// with a network-disconnect popup, and the UI and loading indicator are turned off in
			// every case.
			Quest quest = LocationEntityBase<Quest>.getInstance();
			if( quest.matchingflg )
			{
				TeamCooperationUIController.Instance.SingleModePopUp( (int)TeamCooperationUIController.DisconnectReason.NETWORK );
				quest.matchingflg = false;
			}
			TeamCooperationUIController.Instance.SetActive( false );
			LoadBase.isLoading( false, this.GetHashCode() );
		}
	}
	
}
