/*
 * Wraps the WebSocket client for the room layer: it opens and closes the connection, encodes
 * outgoing messages as JSON and turns the client's queues into C# events. update must be called
 * each frame. It reconciles mConnectState with the client's real connection, raising onConnect or
 * onDisconnect on a change, then drains queued errors and then queued messages. A disconnect,
 * whether found by that check or caused by a fatal error, flushes what is still queued, raises
 * onDisconnect and drops the client, so the next connect builds a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * WebSocket通信用ラッパークラス
 */
public class WSConnect
{
    /**
	 * 接続状態.
	 */
	public enum ConnectState
	{
		/// <summary>
		/// The two wait states are set on request and resolved by connectStateUpdate once the
		/// client reports the change.
		/// </summary>
		Disconnect			= 0,
		Connect				= 1,
		WaitRespDisconnect	= 2,
		WaitRespConnect		= 3,
	}
	
	//エラー発生コールバック
	public delegate void errorEventHandler(WSNLibClientError error);
	/// <summary>
	/// Every queued error is raised here after the internal handling, fatal or not.
	/// </summary>
	public event errorEventHandler onError;
	
	//メッセージ受け取りコールバック
	public delegate void messageEventHandler(string eventId, string message);
	public event messageEventHandler onMessage;

	//接続完了受け取りコールバック
	public delegate void connectEventHandler(string myVsid);
	public event connectEventHandler onConnect;

	//切断完了受け取りコールバック
	public delegate void disconnectEventHandler(string myVsid);
	public event disconnectEventHandler onDisconnect;

	//送受信タイムアウト受け取りコールバック
	public delegate void responseEventHandler(WSNLibResponse responseData);
	public event responseEventHandler onResponseTimeout;

	//操作用パス
	private WSNLibConnectURL mConnectInfo;

	//WebSocketクライアント
	private WSNLibWrapper<WebSocketSharpDriver, WSNLibMessageParserJson> mWSClient;

	public ConnectState mConnectState { get; set; }
	/// <summary>
	/// Empty when no client exists, which includes the time after a disconnect has dropped it.
	/// </summary>
	public string mMyVsid
	{
		get{return (mWSClient != null) ? mWSClient.vsid : string.Empty;}
	}
	/// <summary>
	/// Controls wsLog only; the direct Debug.Log in errRespTimeout ignores it.
	/// </summary>
	private bool mIsLogWrite = true;
    /**
	 * デストラクタ
	 */
	~WSConnect()
	{
	}
	
	public WSConnect()
	{
		init();
	}
	
	public void init()
	{
		wsLog("WSConnect init");
		mWSClient = null;
		mConnectInfo = null;
		// Resets to no client and Disconnect without raising any callback.
		mConnectState = ConnectState.Disconnect;
	}

	/**
	 * 接続要求.
	 */
	public void connect(string host, int port, string serverVersion, string pass)
	{
		mConnectInfo = new WSNLibConnectURL(host, port, serverVersion, pass, false);
		// An existing client is reused, so the certificate fingerprint is only added when the
		// client is first created and SSL is in use.
		if(mWSClient == null)
		{
			mWSClient = new WSNLibWrapper<WebSocketSharpDriver, WSNLibMessageParserJson>();
			//証明書設定.
			if (mConnectInfo != null && mConnectInfo.isUseSSL)
			{
				mWSClient.addCertFingerprint("c6f87804fd455fcc98d8b4c446e7e680d3967260");
			}
		}
		mWSClient.connect(mConnectInfo);
		// Connect is confirmed only later, when connectStateUpdate sees the client connected.
		mConnectState = ConnectState.WaitRespConnect;
	}

	/**
	 * 切断要求.
	 */
	public void disconnect()
	{
		wsLog("[WSConnect] disconnect");
		if (mWSClient != null && mWSClient.isConnected)
		{
			mWSClient.close();
		}
		
		// Marks a disconnect as requested but not finished, and connectStateUpdate completes it.
		// Calling again, or when already disconnected, leaves the state as it is.
		if (mConnectState != ConnectState.WaitRespDisconnect && mConnectState != ConnectState.Disconnect)
		{
			mConnectState = ConnectState.WaitRespDisconnect;
		}
		
	}

	/**
	 * メッセージ送信.
	 */
	public void sendMessage(string eventId, string message)
	{
		if (mWSClient != null)
		{
			// Without a client the message is dropped. The client takes the body first and the
			// event id second.
			mWSClient.sendMessage(message, eventId);
		}
	}

	/**
	 * メッセージ送信.
	 */
	public void sendMessage<TData>(string eventId, TData data)
	{
		sendMessage(eventId, encodeMessage<TData>(data));
	}

	/**
	 * メッセージ送信 応答あり.
	 */
	public void sendMessageResponse(string eventId, string message, string rcvId, uint timeout)
	{
		// The check that rcvId answers eventId within timeout is registered right after the send,
		// and only if a client exists.
		sendMessage(eventId, message);
		//返答ありのメッセージの場合、続けて応答チェックをいれる.
		addResponseTimeoutCheck(rcvId, eventId, timeout);
	}

	/**
	 * メッセージ送信 応答あり.
	 */
	public void sendMessageResponse<TData>(string eventId, TData data, string rcvId, uint timeout)
	{
		sendMessageResponse(eventId, encodeMessage<TData>(data), rcvId, timeout);
	}

	public void update()
	{
		// State is reconciled before the queues are drained, and errors are handled before
		// messages.
		connectStateUpdate();
		receiveError();
		receiveMessage();
	}

    /**
	 * 接続状態.
	 */
	public void connectStateUpdate()
	{
		
		if (mWSClient != null)
		{
			if (mWSClient.isConnected)
			{
				// A connected client while the state says disconnected or waiting becomes Connect,
				// with one onConnect.
				if (mConnectState == ConnectState.Disconnect ||
					mConnectState == ConnectState.WaitRespConnect)
				{
					mConnectState = ConnectState.Connect;
					//コールバック
					connectCallback(mMyVsid);
				}
			}
			else
			{
				// A lost client while connected or waiting to disconnect becomes Disconnect. A
				// client that never connected while in WaitRespConnect stays waiting.
				if (mConnectState == ConnectState.Connect ||
					mConnectState == ConnectState.WaitRespDisconnect)
				{
					mConnectState = ConnectState.Disconnect;
					//コールバック
					disconnectCallback(mMyVsid);
				}
			}
		}
		else
		{
			// No client at all forces Disconnect, raising onDisconnect once.
			if (mConnectState != ConnectState.Disconnect)
			{
				mConnectState = ConnectState.Disconnect;
				//コールバック
				disconnectCallback(mMyVsid);
			}
		}
	}
	
	/**
	 * エラー受け取り.
	 */
	private void receiveError()
	{
		//エラー内容取得
		if (mWSClient != null)
		{
			//キューの内容受け取り
			Queue erList = mWSClient.flushErrorQueue();
			
			// Each queued item is cast to WSNLibClientError.
			foreach (var er in erList)
			{
				errorCallback((WSNLibClientError)er);
			}
		}
	}
	
	/**
	 * メッセージ受け取り.
	 */
	private void receiveMessage()
	{
		//各コマンド実行
		if (mWSClient != null)
		{
			//キューの内容受け取り
			Queue mesList = mWSClient.flushMessageQueue();
			
			foreach (var mes in mesList)
			{
				messageCallback((WSNLibMessage)mes);
			}
		}
	}

	//エラー通知コールバック
	private void errorCallback(WSNLibClientError error)
	{
		if (error != null)
		{
			// A fatal error (isError) moves to Disconnect and raises onDisconnect before the
			// per-code handler and onError run; that also drops the client.
			wsLog("[ERROR] " + error.message);
			//エラーでも、エラー通知で切断した場合、ここで取れなくなるので、相手から切断通知も来る。
			if (error.isError && mConnectState != ConnectState.Disconnect)
			{
				mConnectState = ConnectState.Disconnect;
				//コールバック
				disconnectCallback(mMyVsid);
			}

			// Only the response timeout has work of its own; the other codes reach empty handlers.
			switch(error.errorCode)
			{
			case WSNLibClientError.ErrorCode.SYS_ERR_DRIVER_ERROR: //ソケットクライアントドライバ関数エラー
				errDriver(error);
				break;
			case WSNLibClientError.ErrorCode.SYS_ERR_CONNECT_FAILED: //サーバ接続失敗
				errConnect(error);
				break;
			case WSNLibClientError.ErrorCode.SYS_ERR_KEY_EXCHANGE_FAILED: //共通鍵交換失敗
				errKeyChange(error);
				break;
			case WSNLibClientError.ErrorCode.SYS_ERR_RESPONSE_TIMEOUT: //送信後の応答タイムアウト
				errRespTimeout(error);
				break;
			case WSNLibClientError.ErrorCode.SYS_ERR_RECIEVE_PACKET_LOST: //受信パケットロス
				errPacketLost(error);
				break;
			case WSNLibClientError.ErrorCode.SYS_ERR_RESEND_FAILED: //再送失敗
				errResend(error);
				break;
			case WSNLibClientError.ErrorCode.SYS_ERR_RESPONSE_NOT_WAIT: //未応答メッセージ
				errRespWait(error);
				break;
			case WSNLibClientError.ErrorCode.SYS_ERR_DISCONNECT_NOTIFY: //切断通知
				errDisconnect(error);
				break;
			}

			//コールバック
			if (onError != null)
			{
				onError(error);
			}
		}
	}

	/**
	 * エラー通知（クライアントドライバ関数エラー）.
	 */
	private void errDriver(WSNLibClientError error)
	{
	}
	
	/**
	 * エラー通知（接続失敗）.
	 */
	private void errConnect(WSNLibClientError error)
	{
	}
	
	/**
	 * エラー通知（共通鍵交換失敗）.
	 */
	private void errKeyChange(WSNLibClientError error)
	{
	}
	
	/**
	 * エラー通知（応答タイムアウト）.
	 */
	private void errRespTimeout(WSNLibClientError error)
	{
		if (error != null)
		{
			// For a response timeout, errorInfo holds the WSNLibResponse that timed out.
			WSNLibResponse data = (WSNLibResponse) error.errorInfo;
			
			Debug.Log("[WSCONNECT] RespTimeOut : " + data.eventId);
			//とりあえず、USERイベントのみ対象
			if (data.eventType == "USER")
			{
				//応答待ちタイムアウト通知
				if (onResponseTimeout != null)
				{
					// Reached only for USER events; timeouts of other event types are only logged
					// above.
					onResponseTimeout(data);
				}
			}
		}
	}
	
	/**
	 * エラー通知（パケットロス）.
	 */
	private void errPacketLost(WSNLibClientError error)
	{
	}
	
	/**
	 * エラー通知（再送失敗）.
	 */
	private void errResend(WSNLibClientError error)
	{
	}
	
	/**
	 * エラー通知（応答未応答）.
	 */
	private void errRespWait(WSNLibClientError error)
	{
	}
	
	/**
	 * エラー通知（切断問い合わせ通知）.
	 */
	private void errDisconnect(WSNLibClientError error)
	{
	}
	
	
	//メッセージ通知コールバック
	public void messageCallback(WSNLibMessage message)
	{
		//コールバック
		if (onMessage != null)
		{
			onMessage(message.eventId, message.body);
		}
	}
	
	public void connectCallback(string vsid)
	{
		//コールバック
		if (onConnect != null)
		{
			onConnect(vsid);
		}
	}
	
	public void disconnectCallback(string vsid)
	{
		// receiveError can itself reach disconnectCallback on a fatal error. Every caller sets the
		// state to Disconnect first, so the guard in errorCallback stops a second call.
		wsLog("[WSConnect] disconnectCallback");
		// Errors and messages still queued on the client are delivered before it is dropped.
		receiveError();
		receiveMessage();
		//コールバック
		if (onDisconnect != null)
		{
			onDisconnect(vsid);
		}
		// Cleared after onDisconnect so handlers still see the vsid. Afterwards mMyVsid is empty
		// and the next connect creates a new client.
		mWSClient = null;
	}

    /**
	 * 送信後の応答チェック登録.
	 */
	public void addResponseTimeoutCheck(string receiveId, string sendId, uint timeout)
	{
		if (mWSClient != null)
		{
			mWSClient.addResponseCheck(receiveId, sendId, timeout);
		}
	}

	/**
	 * 送信後の応答チェック削除.
	 */
	public void removeResponseTimeoutCheck(string eventId)
	{
		if (mWSClient != null)
		{
			// Removal goes through the client's responseCheck with event type USER and the given
			// id.
			mWSClient.responseCheck("USER", eventId);
		}
	}
	
	/**
	 * メッセージパース.
	 */
	public static TData parseMessage<TData>(string message)
	{
		//パーサー生成
		WSNLibMessageParserJson parseDriver = new WSNLibMessageParserJson();
		
		// A new parser is built on every call, so the static helpers share no state.
		return parseDriver.deserialize<TData>(message);
	}

	/**
	 * メッセージ生成.
	 */
	public static string encodeMessage<TData>(TData data)
	{
		//パーサー生成
		WSNLibMessageParserJson parseDriver = new WSNLibMessageParserJson();
		
		return parseDriver.serialize<TData>(data);
	}

    /**
	 * ログ出力.
	 */
	public void wsLog(string message)
	{
		if (mIsLogWrite)
		{
			Debug.Log(message);
		}
	}
}
