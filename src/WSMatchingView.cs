/*
 * Drives the network side of a two-member matching room. Update calls mRoom.update each frame.
 * While no friend is connected, it counts down a 300-second timeout and asks the room to close
 * when the timeout expires. On the first frame where the CheckStartMenu status has a host, it
 * connects once. roomConnect creates the Room and its RoomEventMatching only once and hands the
 * Room to the status for later scenes. The properties read member slot 1 and the ready flags. The
 * send methods and requestRoomOut do nothing until a room exists.
 */
using UnityEngine;

public class WSMatchingView : SystemBase<WSMatchingView>
{
	public const float MATCHING_TIMEOUT = 300.0f;
	
	#region property
	public WSUserBCData.MatchingUserDataNotify friendPlayerViewInfo
	{
		get{ return mPlayerView[1]; }
	}

	public bool isFriendConnect
	{
		get
		{
			if ( mRoom != null )
			{
				// True only when a room exists, member 1 is present, the friend's view info is set
				// and the room info is set.
				Room.RoomMember member = mRoom.getRoomMember( 1 );
				if ( member != null && friendPlayerViewInfo != null && mRoom.mRoomInfo != null )
				{
					return true;
				}
			}
			return false;
		}
	}
	
	public bool isFriendReady
	{
		get
		{
			if ( mRoom != null )
			{
				Room.RoomMember member = mRoom.getRoomMember( 1 );
				if ( member != null && friendPlayerViewInfo != null && mRoom.mRoomInfo != null )
				{
					return member.mIsReady;
				}
			}
			return false;
		}
	}

	public bool isQuestReady
	{
		get
		{
			// Requires exactly two members and every entry in mMemberList to be marked ready.
			if ( mRoom != null && mRoom.mRoomMemberNum == 2 && mRoom.mRoomInfo != null )
			{
				foreach( var keyVal in mRoom.mMemberList )
				{
					if ( !keyVal.Value.mIsReady )
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
	}
	#endregion

	// 最大同時接続数、プレイヤー情報
	public WSUserBCData.MatchingUserDataNotify[] mPlayerView = new WSUserBCData.MatchingUserDataNotify[2];

	CheckStartMenu mMatchingView;
	Room mRoom;
	RoomEventMatching mMatchingEvent;

	//接続完了
	bool mIsConnectRequest;


	public float mMatchingTimer;

	// Use this for initialization
	void Start ()
	{
		Debug.Log( "[WSMatchingView]==============================================================" );
		Debug.Log( "WSMatchingViewStart" );
		if ( mMatchingView == null ) {
			mMatchingView = GameObject.Find ("UI_layout_coopteam_check").GetComponent<CheckStartMenu>();
		}

		mMatchingTimer = MATCHING_TIMEOUT;
	}
	
	// Update is called once per frame
	void Update()
	{
		if ( mRoom != null )
		{
			mRoom.update();
		}

		if ( !isFriendConnect )
		{
			mMatchingTimer -= Time.deltaTime;
			
			if ( mMatchingTimer < 0.0f )
			{
				// The clamp holds the timer at zero. While no friend is connected, each later
				// frame dips below zero again and repeats the timeout request.
				mMatchingTimer = 0.0f;

				if ( mRoom != null )
				{	// タイムアウト通知
					mRoom.requestDestroyRoom( Room.RoomDestroyReason.timeout );
				}
			}
		}

		// 部屋にホスト(部屋の申請者)が入ったタイミングで接続
		if( mMatchingView.status.mHost != null && !mIsConnectRequest )
		{
			// mIsConnectRequest limits this to one connection attempt per component. The port is
			// cast to int for roomConnect.
			roomConnect( mMatchingView.status.mHost, (int)mMatchingView.status.mPort, mMatchingView.status.mServerVersion, mMatchingView.status.mPass, mMatchingView.status.mRoomId );
			mIsConnectRequest = true;
		}
	}

	void OnApplicationPause()
	{
	}
	
	void OnApplicationQuit()
	{
		if ( mRoom != null )
		{	// 部屋との接続の破棄申請通知
			mRoom.requestDestroyRoom( Room.RoomDestroyReason.applicationQuit );
		}
	}

	public void roomConnect( string host, int port, string serverVersion, string pass, string roomId )
	{
		Debug.Log( ("connectRequest " + host + ":" + port + ":" + serverVersion ) );

		// Only the first call creates the room. Later calls reuse it and only repeat
		// roomConnectRequest.
		if ( mRoom == null )
		{
			mRoom = new Room( roomId, mMatchingView.status.mUserHost );
			mMatchingEvent = new RoomEventMatching( mMatchingView );
			mRoom.attachRoomEvent( mMatchingEvent, true );
		}
		mRoom.roomConnectRequest( host, port, serverVersion, pass );

		// コンテキスト側にセッションを渡す シーンを超えて借り回す必要があるため
		mMatchingView.status.mClient = mRoom;
	}

	/// <summary>
	/// Does nothing before roomConnect, because mMatchingEvent is created there.
	/// </summary>
	public void sendQuestReady()
	{
		if ( mMatchingEvent != null )
		{
			mMatchingEvent.sendQuestReady();
		}
	}

	public void sendQuestStart()
	{
		if ( mMatchingEvent != null )
		{
			mMatchingEvent.sendQuestStart();
		}
	}

	// 部屋抜け通知
	public void requestRoomOut()
	{
		if ( mRoom != null )
		{
			// Leaving this way uses the normal reason, while timeout and quitting use their own
			// reasons.
			mRoom.roomOutRequest( Room.RoomDestroyReason.normal );
		}
	}
}
