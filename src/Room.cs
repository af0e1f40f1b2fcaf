/*
 * Tracks a room of at most two members on top of the WSConnect websocket connection.
 * roomConnectRequest starts the connection, and the base onConnect callback moves the room into
 * RoomIn and adds the local member. RoomInNotify and RoomOutNotify messages add or drop the other
 * member. Every exit path ends in destroyRoom: RoomOutResp, a member leaving, a disconnect, a
 * response timeout or requestDestroyRoom. destroyRoom raises onRoomDestroy, nulls the member and
 * event lists and disconnects. Attached IRoomEvent objects are wired to both the room's events and
 * the base connection's events, and they are kept in a list so they can be unwired later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WebSocketSharp;

public class Room : WSConnect
{
	/// <summary>
	/// Passed as the response timeout to sendMessageResponse for both the RoomOut and RoomInfo
	/// requests.
	/// </summary>
	private const uint ROOMOUT_RESPONSE_TIMEOUT = 2000;
	
	/// <summary>
	/// The WaitResp states cover a pending request. mIsRoomIn is true only in RoomIn while the base
	/// connection is also connected.
	/// </summary>
	public	enum RoomState
	{
		RoomOut,
		RoomIn,
		WaitRespRoomOut,
		WaitRespRoomIn
	}
	
	/// <summary>
	/// roomOutRequest sends the integer value of the reason, so reordering these members changes
	/// what is sent.
	/// </summary>
	public enum RoomDestroyReason
	{
		normal,
		memberRoomout,
		disconnect,
		instanceDestroy,
		timeout,
		applicationQuit
	}
	
	/// <summary>
	/// Holds the defaults until roomInfo copies values from a RoomInfoResp for this room id.
	/// </summary>
	public class RoomInfo
	{
		public float operationTime		= 20.0f;
		public float operationInterval	= 0.5f;
		public float continueTime		= 30.0f;
		public uint responseTimeout		= 15000;
		public string location			= string.Empty;
	}
	
	/// <summary>
	/// mIdx is this member's slot in mMemberIdxList. A member created by default keeps -1 and an
	/// empty vsid, which is what destroyRoom passes for an unknown member.
	/// </summary>
	public class RoomMember
	{
		public string mVsid				= string.Empty;
		public int mIdx					= -1;
		public bool mIsHost				= false;
		public bool mIsReady			= false;
	}
	
	public delegate void roomCreateEventHandler();
	public delegate void roomInEventHandler(RoomMember memberData);
	public delegate void roomDestroyEventHandler(RoomMember memberData,RoomDestroyReason reason);
	public delegate void roomUpdateEventHandler();
	
	public event roomCreateEventHandler onRoomCreate;
	public event roomInEventHandler onRoomIn;
	public event roomDestroyEventHandler onRoomDestroy;
	
	public event roomUpdateEventHandler onRoomUpdate;
	
	/// <summary>
	/// Limits both the member dictionary and the slot array.
	/// </summary>
	public const int ROOM_MEMBER_MAX	= 2;
	public const int FRIEND_IDX			= 1;
	
	public	RoomState mRoomState;
	public	RoomInfo mRoomInfo;
	
	public	Dictionary<string,RoomMember> mMemberList;
	/// <summary>
	/// Maps each slot to a member vsid. A null entry marks an empty slot.
	/// </summary>
	public	string[] mMemberIdxList			= new string[ROOM_MEMBER_MAX];
	public	int mRoomMemberNum {	get {  return mMemberList == null ? 0 : mMemberList.Count; }	}
	
	public	bool mIsRoomIn {		get {   if( mRoomState == RoomState.RoomIn && mConnectState == ConnectState.Connect ) {  return true; } return false;  }	}
	
	public	string mRoomId						= string.Empty;
	protected List<IRoomEvent> mEventList;
	
	public	bool mIsOwnHost						= false;
	
	public Room( string roomId , bool isHost = false )
	{
		initRoom( roomId , isHost );
	}
	
	~Room()
	{
	}
	
	/// <summary>
	/// Because of new, this hides the base update: a call through a WSConnect reference runs only
	/// the base version and does not raise onRoomUpdate.
	/// </summary>
	public new void update()
	{
		base.update();
		
		if( onRoomUpdate != null ) onRoomUpdate();
	}
	
	public void initRoom( string roomId , bool isHost = false )
	{
		mRoomId			= roomId;
		mRoomState		= RoomState.RoomOut;
		
		mRoomInfo		= new RoomInfo();
		mMemberList		= new Dictionary<string, RoomMember>();
		mEventList		= new List<IRoomEvent>();
		
		// Clears every slot so getRoomMember(int) returns null until members join.
		for( var i = 0 ; i < ROOM_MEMBER_MAX ; i++ )
		{
			mMemberIdxList[ i ] = null;
		}
		
		mIsOwnHost		= isHost;
		
		onMessage			+= onRoomMessage;
		onConnect			+= onRoomConnect;
		onDisconnect		+= onRoomDisconnect;
		onResponseTimeout	+= onRoomResponseTimeout;
	}
	
	
#region Connect

	/// <summary>
	/// The state stays WaitRespRoomIn until the base connection raises onConnect, which
	/// onRoomConnect turns into RoomIn.
	/// </summary>
	public void roomConnectRequest( string host , int port , string serverVersion , string pass )
	{
		connect( host , port , serverVersion , pass );
		
		mRoomState = RoomState.WaitRespRoomIn;
	}
	
#endregion Connect
	
#region roomState

	/// <summary>
	/// The reply is handled in onRoomMessage: RoomOutResp leads to destroyRoom with the normal
	/// reason. If no reply arrives in time, onRoomResponseTimeout destroys the room with the
	/// timeout reason instead.
	/// </summary>
	public void roomOutRequest( RoomDestroyReason reason )
	{
		wsLog( "[Room] roomOutRequest" );
		
		WSUserBCData.RoomOut roomInReq	= new WSUserBCData.RoomOut();
		roomInReq.reason				= ( int )reason;
		sendMessageResponse( "RoomOut" , roomInReq , "RoomOutResp" , ROOMOUT_RESPONSE_TIMEOUT );
		
		mRoomState = RoomState.WaitRespRoomOut;
	}
	
	
	/// <summary>
	/// The reply is applied by roomInfo only when its room id matches mRoomId.
	/// </summary>
	public void roomInfoRequest()
	{
		wsLog( "[Room] roomInfoRequest" );
		
		sendMessageResponse( "RoomInfo" , string.Empty , "RoomInfoResp" , ROOMOUT_RESPONSE_TIMEOUT );
	}
	
#endregion roomState



#region member

	/// <summary>
	/// Returns null for a null vsid, an unknown vsid, or after destroyRoom has nulled the member
	/// list.
	/// </summary>
	public RoomMember getRoomMember( string vsid )
	{
		if( vsid != null && mMemberList != null && mMemberList.ContainsKey( vsid ) ) return mMemberList[ vsid ];
		
		return null;
	}
	
	
	public RoomMember getRoomMember( int idx )
	{
		// An out-of-range index gives null, and so does an empty slot, whose null vsid fails the
		// vsid lookup.
		if( idx >= 0 && idx < ROOM_MEMBER_MAX ) return getRoomMember( mMemberIdxList[ idx ] );
		
		return null;
	}
	
	public RoomMember getMyRoomMember()
	{
		return getRoomMember( mMyVsid );
	}
#endregion member



#region event

	/// <summary>
	/// Unknown event ids are ignored here. Attached room events still receive every message through
	/// their own onMessage subscription.
	/// </summary>
	public void onRoomMessage( string eventId , string message )
	{
		wsLog( "[Room] onRoomMessage : " + eventId );
		
		switch( eventId )
		{
			case "RoomInNotify":		roomIn( message );			break;
			case "RoomOutNotify":		roomOut( message );			break;
			case "RoomOutResp":			destroyRoom( RoomDestroyReason.normal , mMyVsid );	break;
			case "RoomInfoResp":		roomInfo( message );		break;
		}
		
	}
	
	void roomIn( string body )
	{
		WSUserBCData.RoomInNotify roomIn	= parseMessage<WSUserBCData.RoomInNotify>( body );
		
		// Skips our own vsid, since onRoomConnect already added the local member.
		if( roomIn != null && roomIn.vsid != mMyVsid )
		{
			if( addRoomMember( roomIn.vsid ) == false )
			{
				wsLog( "[ERROR] Room In Failed(" + roomIn.vsid + ")" );
			}
		}
	}
	
	void roomOut( string body )
	{
		WSUserBCData.RoomOutNotify roomOut	= parseMessage<WSUserBCData.RoomOutNotify>( body );
		
		// destroyRoom runs before the removal so the leaving member can still be found and passed
		// to onRoomDestroy.
		if( roomOut != null && roomOut.vsid != mMyVsid )
		{
			destroyRoom( RoomDestroyReason.memberRoomout , roomOut.vsid );
			
			removeRoomMember( roomOut.vsid );
		}
	}
	
	void roomInfo( string body )
	{
		wsLog( "[Room] onRoomInfo : " + body );
		
		WSUserBCData.RoomInfoResp roomInfo		= parseMessage<WSUserBCData.RoomInfoResp>( body );
		// Responses for other rooms are ignored. respTimeout is multiplied by 1000, so 15 becomes
		// 15000, which equals the default responseTimeout.
		if( roomInfo != null && roomInfo.roomId == mRoomId )
		{
			mRoomInfo.operationTime		= ( float )roomInfo.opMaxTime;
			mRoomInfo.operationInterval	= ( float )roomInfo.opInterval;
			mRoomInfo.continueTime		= ( float )roomInfo.continueTime;
			mRoomInfo.responseTimeout	= ( uint )( roomInfo.respTimeout * 1000 );
			mRoomInfo.location			= roomInfo.location;
		}
	}
	
	
	/// <summary>
	/// Runs with the local vsid once connected. Adding the local member here raises onRoomCreate,
	/// and the member takes slot 0 when the list is empty.
	/// </summary>
	void onRoomConnect( string myVsid )
	{
		mRoomState = RoomState.RoomIn;
		
		addRoomMember( myVsid );
	}
	
	void onRoomDisconnect( string myVsid )
	{
		// Ignores the argument and always destroys the room for mMyVsid.
		destroyRoom( RoomDestroyReason.disconnect , mMyVsid );
	}
	
	void onRoomResponseTimeout( WSNLibResponse responseData )
	{
		wsLog( "[Room] onRoomResponseTimeout : " + responseData.eventId );
		
		destroyRoom( RoomDestroyReason.timeout , mMyVsid );
	}
#endregion event
	
#region member
	
	/// <summary>
	/// Returns false when the room already holds ROOM_MEMBER_MAX members or the vsid is already
	/// present. A new member's slot is the current count: the first member joins at 0 and the
	/// second at 1.
	/// </summary>
	bool addRoomMember( string vsid )
	{
		if( mMemberList.Count >= ROOM_MEMBER_MAX )
		{
			wsLog( "[Room] ERROR : Room Member Over(" + vsid + ") : " + mMemberList.Count );
			return false;
		}
		
		RoomMember member	= getRoomMember( vsid );
		if( member == null )
		{
			RoomMember newMember		= new RoomMember();
			newMember.mVsid				= vsid;
			newMember.mIdx				= mRoomMemberNum;
			// The local member takes mIsOwnHost and the other member takes the opposite, so
			// exactly one of the two is host.
			newMember.mIsHost			= ( vsid == mMyVsid ? mIsOwnHost : !mIsOwnHost );
			mMemberList.Add( vsid , newMember );
			
			mMemberIdxList[ newMember.mIdx ] = vsid;
			
			if( vsid == mMyVsid )
			{
				wsLog( "[ROOM] Room Start : " + vsid );
				if( onRoomCreate != null ) onRoomCreate();
			}
			else
			{
				wsLog( "[ROOM] Room In : " + vsid );
				if( onRoomIn != null ) onRoomIn( newMember );
			}
		}
		else
		{
			wsLog( "[ERROR] Room In Member Already Exists(" + vsid + ")" );
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// An unknown vsid is a no-op. Otherwise the member's slot is freed and its entry removed.
	/// </summary>
	void	removeRoomMember( string vsid )
	{
		RoomMember member	= getRoomMember( vsid );
		if( member != null )
		{
			wsLog( "[ROOM] Room Out : " + vsid );
			
			mMemberIdxList[ member.mIdx ] = null;
			
			mMemberList.Remove( vsid );
		}
	}
#endregion member
	
#region destroy
	
	public	void	requestDestroyRoom( RoomDestroyReason reason )
	{
		destroyRoom( reason , mMyVsid );
	}
	
	/// <summary>
	/// onRoomDestroy is raised only while the state is not RoomOut, and the state is set to RoomOut
	/// afterwards, so repeated calls notify once while still clearing the lists and disconnecting.
	/// Handlers run before the lists are nulled, so they can still look up members.
	/// </summary>
	void destroyRoom( RoomDestroyReason reason , string vsid )
	{
		if( mRoomState != RoomState.RoomOut )
		{
			wsLog( "[ROOM] Room Destroy reason : (" + reason.ToString() + ") id : " + vsid );
			
			if( onRoomDestroy != null )
			{
				RoomMember member	= getRoomMember( vsid );
				if( member != null ) onRoomDestroy( member , reason );
				else
				{
					wsLog( "[ERROR] Room Out Invalid Member(" + vsid + ")" );
					onRoomDestroy( new RoomMember() , reason );
				}
			}
		}
		
		if( mMemberList != null )
		{
			mMemberList.Clear();
			mMemberList = null;
		}
		
		if( mEventList != null )
		{
			mEventList.Clear();
			mEventList = null;
		}
		
		mRoomState			= RoomState.RoomOut;
		
		// If disconnect raises onDisconnect, the nested destroyRoom sees RoomOut and does not
		// notify again.
		disconnect();
	}
#endregion destroy


#region roomEvent

	/// <summary>
	/// Does nothing once destroyRoom has nulled mEventList, but it still returns the argument. init
	/// runs after all handlers are wired. Attaching the same object twice subscribes its handlers
	/// twice.
	/// </summary>
	public IRoomEvent attachRoomEvent( IRoomEvent roomEvent , bool isClearEvent = false )
	{
		if( mEventList != null )
		{
			wsLog( "[Room] attachRoomEvent" );
			
			if( isClearEvent == true ) 	clearRoomEvent();
			
			if( roomEvent != null )
			{
				roomEvent.mRoom					= this;
				roomEvent.mIsActive				= true;
				
				onRoomCreate			+= roomEvent.onRoomCreate;
				onRoomIn				+= roomEvent.onRoomIn;
				onRoomDestroy			+= roomEvent.onRoomDestroy;
				onRoomUpdate			+= roomEvent.update;
				
				onMessage				+= roomEvent.onMessage;
				onError					+= roomEvent.onError;
				onResponseTimeout		+= roomEvent.onResponseTimeout;
				
				
				mEventList.Add( roomEvent );
				
				roomEvent.init();
			}
		}
		return roomEvent;
	}
	
	/// <summary>
	/// A call with one argument binds to this overload, because C# prefers a candidate that needs
	/// no omitted optional parameters.
	/// </summary>
	public IRoomEvent attachRoomEvent( IRoomEvent roomEvent )
	{
		return attachRoomEvent( roomEvent , false );
	}
	
	/// <summary>
	/// Undoes exactly what attachRoomEvent wired and clears the event's link back to the room.
	/// </summary>
	public void detachRoomEvent( IRoomEvent roomEvent )
	{
		if( mEventList != null )
		{
			wsLog( "[Room] detachRoomEvent" );
			
			if( roomEvent != null )
			{
				onRoomCreate			-= roomEvent.onRoomCreate;
				onRoomIn				-= roomEvent.onRoomIn;
				onRoomDestroy			-= roomEvent.onRoomDestroy;
				onRoomUpdate			-= roomEvent.update;
				
				onMessage				-= roomEvent.onMessage;
				onError					-= roomEvent.onError;
				onResponseTimeout		-= roomEvent.onResponseTimeout;
				
				roomEvent.mRoom					= null;
				roomEvent.mIsActive				= false;
				
				mEventList.Remove( roomEvent );
			}
		}
	}
	
	
	public void clearRoomEvent()
	{
		if( mEventList != null )
		{
			wsLog( "[Room] clearRoomEvent" );
			
			// Unwires each listed event before the list is emptied; otherwise those handlers would
			// stay subscribed after clearing.
			foreach( IRoomEvent oldEvent in mEventList )
			{
				onRoomCreate			-= oldEvent.onRoomCreate;
				onRoomIn				-= oldEvent.onRoomIn;
				onRoomDestroy			-= oldEvent.onRoomDestroy;
				onRoomUpdate			-= oldEvent.update;
				
				onMessage				-= oldEvent.onMessage;
				onError					-= oldEvent.onError;
				onResponseTimeout		-= oldEvent.onResponseTimeout;
				
				oldEvent.mRoom					= null;
				oldEvent.mIsActive				= false;
			}
			
			mEventList.Clear();
		}
	}
#endregion roomEvent

	
}
