/*
 * Wraps a generic WebSocket driver in a session protocol. Each message goes into a WSNLibMessage
 * envelope, is serialized by TParser, can be packed into a binary (and later ciphered) packet, and
 * is sent through TDriver. Connecting is a handshake of system messages (connect, keyExchange,
 * notifyPublicKey); which comes first depends on isKeyExchangeFirst, and each request registers a
 * response wait whose timeout becomes an error. Received user messages are checked for gaps by id,
 * queued in a synchronized queue and raised through onReceivedUser, while errors go to a second
 * queue and onErrorUser. Sent user messages are kept in a bounded buffer so that after a reconnect
 * the ones past the server's c2sId can be sent again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Threading;

/// <summary>
/// TDriver and TParser need parameterless constructors: a driver is built on connect when none
/// exists, and a fresh parser is built for every serialize and deserialize call.
/// </summary>
public class WSNLibWrapper<TDriver, TParser> 
	where TDriver : IWSDriver, new()
	where TParser : IWSNLibMessageParser, new() {
	public delegate void receivedEventHandler(string eventId, string body);
	public delegate void errorEventHandler(WSNLibClientError error);
	
	public const string TYPE_SYSTEM = "SYS";
	public const string TYPE_USER   = "USER";
	
	private const ulong CIPHER_FIX_PRIME_G = 2;

	private WSNLibConnectURL connectOption;
	private WSNLibConnectInfo connectInfo;
	
	private Queue messageQueue;
	private Queue errorQueue;
	
	private TDriver wsDriver;
	
	public event receivedEventHandler onReceivedUser;
	public event errorEventHandler onErrorUser;
	public event EventHandler onOpenedUser;
	public event EventHandler onClosedUser;
	
	public Dictionary<string, WSNLibResponse> sysRespCheckTable = new Dictionary<string, WSNLibResponse>();
	public Dictionary<string, WSNLibResponse> userRespCheckTable = new Dictionary<string, WSNLibResponse>();
	
	public List<string> sendMessageBuffer  = new List<string>();
	
	public List<string> validCertFingerprintList = new List<string>();
	
	public bool isConnected { get; set; }
	public bool isCipher { get; set; }
	public int messageId { get; set; }
	public int receivedMessageId { get; set; }
	public string pass {
		get {
			return connectInfo != null ? connectInfo.pass : string.Empty;
		}
	}
	public string vsid {
		get {
			return connectInfo != null ? connectInfo.vsid : string.Empty;
		}
	}
	public int retryCount { get; set; }
	bool isRetry { get; set; }
	public bool isBinaryPacket { get; set; }
	public bool isKeyExchangeFirst { get; set; }
	
	private WSCipher wsCipherInfo { get; set; }
	private ulong wsDHPrivateKey { get; set; }
	private Byte[] wsCipherIV  { get; set; }
	
	//----------------------------------------------
	~WSNLibWrapper() {
		reset();
	}
	public WSNLibWrapper() {
		messageId             = 1;
		receivedMessageId     = 0;
		messageQueue          = Queue.Synchronized(new Queue());
		errorQueue            = Queue.Synchronized(new Queue());
		isConnected           = false;
		isCipher              = false;
		wsCipherInfo          = null;
		retryCount            = 0;
		isRetry               = false;
		
		//デフォルトはバイナリ通信
		isBinaryPacket        = true;
		
		//最初に鍵交換
		isKeyExchangeFirst    = false;
		
		// reset leaves wsDriver at default, so the driver is created and wired on the first
		// connect.
		reset();
	}
		

	//----------------------------------------------
	//接続
	public void connect(WSNLibConnectURL URLInfo) {
		// Kept for retries: onClosed passes it back into connect when a retry is reserved.
		connectOption = URLInfo;

		//ドライバの作成
		if(wsDriver == null) {
			wsDriver = new TDriver();
			wsDriver.receivedEvent += onReceived;
			wsDriver.receivedBinaryEvent += onBinaryReceived;
			wsDriver.errorEvent += onError;
			wsDriver.connectionOpenEvent += onOpened;
			wsDriver.connectionCloseEvent += onClosed;
			if(connectOption.isUseSSL) {
				wsDriver.certificateEvent += onCertificateValidationCheck;
			}
		}
		
		messageQueue.Clear();
		errorQueue.Clear();
		
		wsDHPrivateKey         = WSCipher.generatePrivateKey();
		wsCipherIV             = WSCipher.generateCipherIV(connectOption.cipherMethod);
		
		// A non-empty pass resumes a session: vsid is cleared and both counters are zeroed, so the
		// connect request carries this pass with c2sId 0.
		if(URLInfo.pass != string.Empty) {
			if(connectInfo == null) {
				connectInfo = new WSNLibConnectInfo();
			}
			connectInfo.vsid   = string.Empty;
			connectInfo.pass   = URLInfo.pass;
			connectInfo.s2cId = 0;
			connectInfo.c2sId = 0;
		}
		
		// If the driver is already connected the handshake starts here; otherwise onOpened starts
		// it once wsDriver.connect opens the socket.
		if(wsDriver.isConnected) {
			NLibConnectRequest();
		}
		else {
			wsDriver.connect(connectOption);
		}
	}
	
	//----------------------------------------------
	//切断
	public void close() {
		// Only sends a disconnect with a success code. getResponseId has no entry for disconnect,
		// so no wait is registered, and local state is cleared by onClosed when the driver reports
		// the close.
		WSNLibResultCode resultCode = new WSNLibResultCode(WSNLibResultCode.ErrorCodeFlag.SUCCESS);
		
		sendSystemMessage(serialize(new WSNLibSysSendEvent.Disconnect(resultCode.intVal)), "disconnect");
	}
	
	//----------------------------------------------
	//メッセージ送信
	public void sendMessage(string message, string eventId) {
		// Incremented before sending, so an addResponseCheck made right after records the id of
		// this message.
		messageId++;
		sendMessage(messageId, message, eventId, TYPE_USER);
	}
	
	//----------------------------------------------
	//受信キューを取得
	public Queue getMessageQueue() {
		lock(messageQueue) {
			// Returns a copy; the live queue is left unchanged.
			return new Queue(messageQueue.ToArray());
		}
	}

	//----------------------------------------------
	//受信キューを全て取得しキューをフラッシュ
	public Queue flushMessageQueue() {
		// Copy and clear run under the SyncRoot lock the synchronized wrapper also takes for
		// Enqueue, so a message arriving meanwhile ends up either in the result or in the queue.
		lock(messageQueue.SyncRoot) {
			Queue result = new Queue(messageQueue.ToArray());
			messageQueue.Clear();
		
			return result;
		}
	}

	//----------------------------------------------
	//受信キューをフラッシュ
	public void clearMessageQueue() {
		lock(messageQueue) {
			messageQueue.Clear();
		}
	}
	
	//----------------------------------------------
	//エラーキューを取得
	public Queue getErrorQueue() {
		lock(errorQueue) {
			return new Queue(errorQueue.ToArray());
		}
	}

	//----------------------------------------------
	//エラーキューを全て取得しキューをフラッシュ
	public Queue flushErrorQueue() {
		lock(errorQueue) {
			Queue result = new Queue(errorQueue.ToArray());
			errorQueue.Clear();
		
			return result;
		}
	}

	//----------------------------------------------
	//エラーキューをフラッシュ
	public void clearErrorQueue() {
		lock(errorQueue) {
			errorQueue.Clear();
		}
	}
	
	//----------------------------------------------
	//受信待ち登録
	public void addResponseCheck(string eventId, string sendId, uint timeout) {
		// Registers a user wait for eventId with the current messageId. A second wait for the same
		// eventId before the first resolves is reported as SYS_ERR_RESPONSE_NOT_WAIT.
		addInternalResponseCheck(TYPE_USER, eventId, sendId, messageId, timeout);
	}
	
	//----------------------------------------------
	//証明書チェック用フィンガープリントの登録
	public void addCertFingerprint(string fingerprint) {
		validCertFingerprintList.Add(fingerprint);
	}
	
	//----------------------------------------------
	//リセット
	public void reset() {
		
		// Each pending wait is completed before its table is cleared; with the entry gone, a
		// timeout arriving afterwards finds nothing and raises no error.
		lock(sysRespCheckTable) {
			foreach (KeyValuePair<string, WSNLibResponse> pair in sysRespCheckTable) {
				pair.Value.recieveResponse();
			}
			sysRespCheckTable.Clear();
		}
		lock(userRespCheckTable) {
			foreach (KeyValuePair<string, WSNLibResponse> pair in userRespCheckTable) {
				pair.Value.recieveResponse();
			}
			userRespCheckTable.Clear();
		}
		lock(sendMessageBuffer) {
			sendMessageBuffer.Clear();
		}
		
		// Clearing connectInfo drops pass and vsid, so the next connect starts a fresh session
		// unless the URL info supplies a pass.
		isConnected            = false;
		connectInfo            = null;
		isCipher               = false;
		messageId              = 1;
		receivedMessageId      = 0;
		retryCount             = 0;
		isRetry                = false;
		if(wsDriver != null) {
			if(wsDriver.isConnected){
				wsDriver.close();
			}
		}
		// The driver is discarded, so the next connect creates and wires a new one.
		wsDriver = default(TDriver);
	}
	
	//----------------------------------------------
	//シリアライズ
	string serialize<TData>(TData data){
		var parser = new TParser();
		return parser.serialize(data);
	}

	//----------------------------------------------
	//デシリアライズ
	TData deserialize<TData>(string msg){
		var parser = new TParser();
		return parser.deserialize<TData>(msg);
	}


	//----------------------------------------------
	//NLib通信開始
	void NLibConnectRequest() {
		// There are three orders. Key exchange first, with connect following once keys are
		// settled. A reserved retry, which connects with the stored pass and counts against
		// maxRetryCount. Or connect first, with key exchange following connectResp.
		if(isKeyExchangeFirst) {
			sendSystemMessage(string.Empty, "keyExchange");
		}
		else if(isRetry) {
			if(!retryConnectRequest()) {
				onNLibError(new WSNLibClientError(
						null,
						WSNLibClientError.ErrorCode.SYS_ERR_CONNECT_FAILED,
						"nlib connect retry failed",
						null)
				);
			}
		} else {
			// With session info the connect carries pass, the last received user id and c2sId; for
			// a fresh session the body is empty.
			if(connectInfo != null) {
				sendSystemMessage(serialize(new WSNLibSysSendEvent.Connect(
						connectInfo.pass,
						receivedMessageId,
						connectInfo.c2sId
				)), "connect");
			} else {
				sendSystemMessage(string.Empty, "connect");
			}
		}
	}
	//----------------------------------------------
	//リトライ申請
	bool reserveRetry(){
		// Only marks the retry; retryCount grows when retryConnectRequest actually sends. Example:
		// with maxRetryCount 3, retries are reserved while retryCount is 0, 1 or 2.
		if(retryCount < connectOption.maxRetryCount) {
			isRetry = true;
			return true;
		}
		return false;
	}

	//----------------------------------------------
	//リトライ接続 返信 
	bool retryConnectRequest(){
		// The flag is consumed before the limit is checked, so after a failed retry isRetry stays
		// false and onClosed resets instead of reconnecting.
		if(!isRetry) {
			return false;
		}
		isRetry = false;
		// Without connectInfo there is no pass to resume with, so the retry fails even below the
		// limit.
		if(retryCount < connectOption.maxRetryCount && connectInfo != null) {
			sendSystemMessage(serialize(new WSNLibSysSendEvent.Connect(
					connectInfo.pass,
					receivedMessageId,
					connectInfo.c2sId
			)), "connect");
			retryCount++;
			return true;
		}
		return false;
	}
	
	//----------------------------------------------
	//システムメッセージ送信
	void sendSystemMessage(string message, string eventId) {
		sendMessage(0, message, eventId, TYPE_SYSTEM);
		
		// Only connect, keyExchange and notifyPublicKey get a wait with sysRespTimeout;
		// heartbeatResp and disconnect go out without one.
		string respId = getResponseId(eventId);
		if(respId != string.Empty) {
			addSystemResponseCheck(respId, eventId);
		}
	}
	
	//----------------------------------------------
	//メッセージ送信
	void sendMessage(int messageId, string message, string eventId, string type) {
		if(wsDriver != null){
			var sendData = new WSNLibMessage();
			sendData.id  = messageId; 
			sendData.type = type;
			sendData.eventId = eventId;
			sendData.body = message;
			string data = serialize(sendData);
			// Only user messages are buffered, and only when sendPacketBuffer is positive; on
			// overflow the oldest is dropped. Example: with a limit of 3, sending A, B, C, D
			// leaves B, C, D.
			if(connectOption.sendPacketBuffer > 0 && type == TYPE_USER) {
				lock(sendMessageBuffer) {
					sendMessageBuffer.Add(data);
					if(sendMessageBuffer.Count > connectOption.sendPacketBuffer){
						sendMessageBuffer.RemoveAt(0);
					}
				}
			}
			// The buffer holds plain serialized text and encoding happens at send time, so a
			// resend uses the cipher state current at that moment.
			if(isBinaryPacket) {
				var packetData = new WSNLibPacketData();
				byte[] byteData;
				// Until notifyPublicKeyResp sets isCipher, packets are encoded without a cipher
				// even if wsCipherInfo already exists.
				if(!isCipher) {
					byteData = packetData.encodeMessage(data, null);
				} else {
					byteData = packetData.encodeMessage(data, wsCipherInfo);
				}
				wsDriver.sendMessage(byteData);
			} else {
				wsDriver.sendMessage(data);
			}
		}
	}
	
	//----------------------------------------------
	//受信イベント
	void onReceived(object sender, WSMessageEventArgs e) {
		if(e != null) {
			var message = deserialize<WSNLibMessage>(e.Message);
			if(message != null){
				// Every received message first resolves a pending wait for its type and event id,
				// and only then is dispatched.
				responseCheck(message.type, message.eventId);
				switch(message.type) {
				case TYPE_SYSTEM:
					onSystemEvent(message);
					break;
				case TYPE_USER:
					//データ欠損チェック
					if(message.id - receivedMessageId > 1){
						onNLibError(new WSNLibClientError(
								null,
								WSNLibClientError.ErrorCode.SYS_ERR_RECIEVE_PACKET_LOST,
								"RECIEVE PACKET LOST : " + receivedMessageId.ToString() + " - " + message.id.ToString(),
								null)
							);
					}
					receivedMessageId = message.id;
					// Queued before the event is raised, so a handler already sees the message in
					// getMessageQueue.
					messageQueue.Enqueue(message);
					if(onReceivedUser != null) {
						onReceivedUser((string)message.eventId,(string)message.body);
					}
					break;
				}
			}
		}
	}

	//----------------------------------------------
	//バイナリ受信イベント
	void onBinaryReceived(object sender, WSBinaryMessageEventArgs e) {
		if(e != null) {
			var packetData = new WSNLibPacketData();
			// Binary frames are turned back into text by parseByteData with the current
			// wsCipherInfo, which is null until a key exchange sets it. They then take the same
			// path as text frames.
			onReceived(sender, new WSMessageEventArgs(packetData.parseByteData(e.Message, wsCipherInfo)));
		}
	}

	//----------------------------------------------
	//エラー処理
	void onError(object sender, WSErrorEventArgs e) {
		if(e != null) {
			onNLibError(new WSNLibClientError(
					null,
					WSNLibClientError.ErrorCode.SYS_ERR_DRIVER_ERROR,
					"DRIVER ERROR : " + e.Message,
					null)
				);
		}
	}
	
	//----------------------------------------------
	//NLibエラー
	void onNLibError(WSNLibClientError error) {
		// Every error is queued and raised; only system errors with isError set also run reset,
		// which clears waits and drops the driver.
		if(error.isSystemError) {
			errorQueue.Enqueue(error);
			if(onErrorUser != null) {
				onErrorUser(error);
			}
			if(error.isError) {
				//切断
				reset();
			}
		}
		else{
			errorQueue.Enqueue(error);
			if(onErrorUser != null) {
				onErrorUser(error);
			}
		}
	}

	//----------------------------------------------
	//NLib System応答
	void onSystemEvent(WSNLibMessage message) {
		switch(message.eventId) {
		// A failed connect is retried if a retry is reserved and reported otherwise. On success
		// the server's session info replaces connectInfo and the retry state is cleared.
		case "connectResp":
			var connectResp = deserialize<WSNLibSysRcvEvent.ConnectResp>(message.body);
			if(connectResp != null) {
				var resultCode = new WSNLibResultCode(connectResp.result);
				if(resultCode.isError) {
					if(!retryConnectRequest()) {
						onNLibError(new WSNLibClientError(
								resultCode,
								WSNLibClientError.ErrorCode.SYS_ERR_CONNECT_FAILED,
								"nlib connect failed ",
								null)
						);
					}
				} else {
					if(connectInfo == null) {
						connectInfo = new WSNLibConnectInfo();
					}
					connectInfo.vsid      = connectResp.vsid;
					connectInfo.pass      = connectResp.pass;
					connectInfo.s2cId     = connectResp.s2cId;
					connectInfo.c2sId     = connectResp.c2sId;
					retryCount            = 0;
					isRetry               = false;
					// If keys were exchanged before connecting, the session opens now; otherwise
					// key exchange follows.
					if(isKeyExchangeFirst) {
						isConnected = true;
						if(onOpenedUser != null) {
							onOpenedUser(this, new EventArgs());
						}
						// resendMessage replays buffered user messages newer than the server's
						// c2sId; it fails when more are missing than the buffer holds.
						if(!resendMessage((int)connectInfo.c2sId)) {
							onNLibError(new WSNLibClientError(
									null,
									WSNLibClientError.ErrorCode.SYS_ERR_RESEND_FAILED,
									string.Empty,
									null)
							);
						}
					} else {
						sendSystemMessage(string.Empty, "keyExchange");
					}
				}
			}
			break;
		case "keyExchangeResp":
			var keyExchangeResp = deserialize<WSNLibSysRcvEvent.PackKeyExchangeResp>(message.body);
			if(keyExchangeResp != null) {
				// The server decides on encryption. The client builds a cipher from its private
				// key and IV, derives keys from the server's public key, the generator and the
				// server's prime, and then sends its own public key.
				if(keyExchangeResp.crypto == true) {
					wsCipherInfo = new WSCipher(connectOption.cipherMethod, wsDHPrivateKey, wsCipherIV);
					var cipherPrime = new WSCipherKey(keyExchangeResp.prime, 32);
					wsCipherInfo.generateKeys(keyExchangeResp.publicKey, CIPHER_FIX_PRIME_G, cipherPrime.keyValue);
					sendSystemMessage(serialize(new WSNLibSysSendEvent.NotifyPublicKey(
							wsCipherInfo.DHPublicKey.keyString
					)), "notifyPublicKey");
				}
				else {
					// Without encryption the next step is the same as after notifyPublicKeyResp:
					// connect if key exchange came first, otherwise the session opens.
					if(isKeyExchangeFirst) {
						if(isRetry) {
							if(!retryConnectRequest()) {
								onNLibError(new WSNLibClientError(
										null,
										WSNLibClientError.ErrorCode.SYS_ERR_CONNECT_FAILED,
										"nlib connect retry failed ",
										null)
								);
							}
						} else if(connectInfo != null) {
							sendSystemMessage(serialize(new WSNLibSysSendEvent.Connect(
									connectInfo.pass,
									receivedMessageId,
									connectInfo.c2sId
							)), "connect");
						} else {
							sendSystemMessage(string.Empty, "connect");
						}
					} else {
						isConnected = true;
						if(onOpenedUser != null) {
							onOpenedUser(this, new EventArgs());
						}
						if(!resendMessage((int)connectInfo.c2sId)) {
							onNLibError(new WSNLibClientError(
									null,
									WSNLibClientError.ErrorCode.SYS_ERR_RESEND_FAILED,
									string.Empty,
									null)
							);
						}
					}
				}
			}
			break;
		case "notifyPublicKeyResp":
			// After a reset, encryption starts only here, so the notifyPublicKey message itself
			// went out without a cipher.
			isCipher = true;
			if(isKeyExchangeFirst) {
				if(isRetry) {
					if(!retryConnectRequest()) {
						onNLibError(new WSNLibClientError(
								null,
								WSNLibClientError.ErrorCode.SYS_ERR_CONNECT_FAILED,
								"nlib connect retry failed ",
								null)
						);
					}
					retryConnectRequest();
				} else if(connectInfo != null) {
					sendSystemMessage(serialize(new WSNLibSysSendEvent.Connect(
							connectInfo.pass,
							receivedMessageId,
							connectInfo.c2sId
					)), "connect");
				} else {
					sendSystemMessage(string.Empty, "connect");
				}
			} else {
				isConnected = true;
				if(onOpenedUser != null) {
					onOpenedUser(this, new EventArgs());
				}
				if(!resendMessage((int)connectInfo.c2sId)) {
					onNLibError(new WSNLibClientError(
							null,
							WSNLibClientError.ErrorCode.SYS_ERR_RESEND_FAILED,
							string.Empty,
							null)
					);
				}
			}
			break;
		case "disconnectNotify":
			var disconnectResp = deserialize<WSNLibSysRcvEvent.DisconnectNotify>(message.body);
			if(disconnectResp != null) {
				var resultCode = new WSNLibResultCode(disconnectResp.reason);
				// An error reason first tries to reserve a retry and is reported only when the
				// limit is reached. A non-error reason is ignored here, and the following close
				// decides what happens.
				if(resultCode.isError && !reserveRetry()) {
					onNLibError(new WSNLibClientError(
							resultCode, 
							WSNLibClientError.ErrorCode.SYS_ERR_DISCONNECT_NOTIFY,
							"disconnect notify reason : " + disconnectResp.reason,
							null)
					);
				}
			}
			break;
		case "heartbeat":
			var heartBeatResp = deserialize<WSNLibSysRcvEvent.HeartBeat>(message.body);
			if(heartBeatResp != null) {
				// The heartbeat is answered with the same sig.
				sendSystemMessage(serialize(new WSNLibSysSendEvent.HeartBeatResp(
						heartBeatResp.sig
				)), "heartbeatResp");
			}
			break;
		default:
			break;
		}	
	}
	
	//----------------------------------------------
	//オープン時
	void onOpened(object sender, EventArgs e) {
		NLibConnectRequest();
	}
	
	//----------------------------------------------
	//クローズ時
	void onClosed(object sender, EventArgs e) {
		// A reserved retry reconnects with the same options and keeps connectInfo, counters and
		// the send buffer for resuming; otherwise the user is told and all state is reset.
		if(isRetry) {
			connect(connectOption);
		} else {
			if(onClosedUser != null) {
				onClosedUser(this, new EventArgs());
			}
			reset();
		}
	}
	
	//----------------------------------------------
	//証明書情報
	void onCertificateValidationCheck(object sender, WSCertEventArgs e) {
		var webSocket = (TDriver)sender;
		// The verdict is written back to the driver: valid only for a certificate whose lowercased
		// hash is listed, so an empty list rejects every certificate.
		webSocket.isValidCert = e.Certificate != null && validCertFingerprintList.Contains(e.Certificate.GetCertHashString().ToLower());
	}
	
	//----------------------------------------------
	//受信あり確認通信登録
	void addInternalResponseCheck(string eventType, string eventId, string sendId, int messageId, uint timeout){
		
		if(eventType == TYPE_SYSTEM) {
			//sysイベントの場合
			lock(sysRespCheckTable) {
				// A duplicate is reported but the existing wait stays in place with its original
				// timeout.
				if(!sysRespCheckTable.ContainsKey(eventId)) {
					var resp = new WSNLibResponse();
					resp.onTimeout += onResponseTimeout;
					resp.startCheckResponse(eventType, eventId, timeout);
					sysRespCheckTable.Add(eventId, resp);
				}
				else {
					onNLibError(new WSNLibClientError(
							null,
							WSNLibClientError.ErrorCode.SYS_ERR_RESPONSE_NOT_WAIT,
							"ResponseEvent [" + eventId + "] is Alreready Wait",
							null)
					);
				}
			}
		}
		else {
			//userイベントの場合
			lock(userRespCheckTable) {
				if(!userRespCheckTable.ContainsKey(eventId)) {
					var resp = new WSNLibResponse();
					resp.onTimeout += onResponseTimeout;
					resp.startCheckResponse(eventType, eventId, timeout);
					userRespCheckTable.Add(eventId, resp);
				}
				else {
					onNLibError(new WSNLibClientError(
							null,
							WSNLibClientError.ErrorCode.SYS_ERR_RESPONSE_NOT_WAIT,
							"ResponseEvent [" + eventId + "] is Alreready Wait",
							null)
					);
				}
			}
		}
	}
	
	//----------------------------------------------
	//システムイベント受信あり確認
	void addSystemResponseCheck(string eventId, string sendId, uint timeout){
		addInternalResponseCheck(TYPE_SYSTEM, eventId, sendId, 0, timeout);
	}
	void addSystemResponseCheck(string eventName, string sendId) {
		addSystemResponseCheck(eventName, sendId, connectOption.sysRespTimeout);
	}

	//----------------------------------------------
	//イベント受信あり確認
	public void responseCheck(string type, string eventName) {
		// The entry is removed before it is completed, so a timeout for the same event afterwards
		// finds nothing and raises no error.
		WSNLibResponse resp;
		if(type == TYPE_SYSTEM) {
			lock(sysRespCheckTable) {
				if(sysRespCheckTable.TryGetValue(eventName, out resp)) {
					sysRespCheckTable.Remove(eventName);
					resp.recieveResponse();
				}
			}
		}
		else {
			lock(userRespCheckTable) {
				if(userRespCheckTable.TryGetValue(eventName, out resp)) {
					userRespCheckTable.Remove(eventName);
					resp.recieveResponse();
				}
			}
		}
	}
	
	//----------------------------------------------
	//イベント受信タイムアウト
	void onResponseTimeout(object sender, WSNLibTimeoutEventArgs e) {
		if(e != null) {
			//タイムアウト発生
			bool errFlag = false;
			WSNLibResponse resp;
			if(e.type == TYPE_SYSTEM) {
				lock(sysRespCheckTable) {
					if(sysRespCheckTable.TryGetValue(e.eventId, out resp)) {
						errFlag = true;
						sysRespCheckTable.Remove((string)e.eventId);
					}
				}
			} else {
				lock(userRespCheckTable) {
					if(userRespCheckTable.TryGetValue(e.eventId, out resp)) {
						errFlag = true;
						userRespCheckTable.Remove((string)e.eventId);
					}
				}
			}
			if(errFlag) {
				onNLibError(new WSNLibClientError(
						null,
						WSNLibClientError.ErrorCode.SYS_ERR_RESPONSE_TIMEOUT,
						"ResponseEvent [" + e.eventId + "] is Wait " + e.timeout.ToString() + " Timeout",
						sender)
				);
			} else {
				//Responseを受け取っている
			}
		}
	}
	
	//----------------------------------------------
	//送信メッセージから返答メッセージを取得
	static string getResponseId(string sendId) {
		// Maps a system request to the event id its response arrives under; any other request
		// returns empty and gets no wait.
		switch(sendId){
		case "connect":
			return "connectResp";
		case "keyExchange":
			return "keyExchangeResp";
		case "notifyPublicKey":
			return "notifyPublicKeyResp";
		}
		return string.Empty;
	}
	
	//----------------------------------------------
	//メッセージの再送
	bool resendMessage(int startMessageId){
		// A c2sId of zero or less means nothing to resend.
		if(startMessageId <= 0) {
			return true;
		}
		// Example: messageId 10 and c2sId 7 give 3 to resend; with sendPacketBuffer 5 and 5
		// entries buffered, index is 2 and entries 2 to 4 are sent again.
		int resendMessageId = messageId - startMessageId;
		if(resendMessageId <= 0){
			return true;
		}
		// Returns false only when the gap reaches the buffer limit; callers then report
		// SYS_ERR_RESEND_FAILED.
		if(resendMessageId < connectOption.sendPacketBuffer) {
			lock(sendMessageBuffer) {
				int index = sendMessageBuffer.Count - resendMessageId;
				// If fewer entries are buffered than are missing, everything buffered is replayed.
				if(index <= 0) {
					index = 0;
				}
				var packetData = new WSNLibPacketData();
				for(int i = index; i < sendMessageBuffer.Count; i++){
					string data = sendMessageBuffer[i];
					if(isBinaryPacket) {
						byte[] byteData;
						if(!isCipher) {
							byteData = packetData.encodeMessage(data, null);
						} else {
							byteData = packetData.encodeMessage(data, wsCipherInfo);
						}
						wsDriver.sendMessage(byteData);
					} else {
						wsDriver.sendMessage(data);
					}
				}
			}
			return true;
		}
		return false;
	}

	void debugPrintCert(X509Certificate certificate){
		// Logs the certificate fields to the Unity console; the logged CertHash, lowercased, is
		// the form addCertFingerprint needs.
		Debug.Log("----------------------------------------------------------------");
		Debug.Log("Subject : " + certificate.Subject);
		Debug.Log("Issuer : " + certificate.Issuer);
		Debug.Log("CertHash : " + certificate.GetCertHashString());
		Debug.Log("EffectiveDate : " + certificate.GetEffectiveDateString());
		Debug.Log("ExpirationDate : " + certificate.GetExpirationDateString());
		Debug.Log("Format : " + certificate.GetFormat());
		Debug.Log("KeyAlgorithm : " + certificate.GetKeyAlgorithm());
		Debug.Log("KeyAlgorithmParam : " + certificate.GetKeyAlgorithmParametersString());
		Debug.Log("PublicKey : " + certificate.GetPublicKeyString());
		Debug.Log("SerialNumber : " + certificate.GetSerialNumberString());
		Debug.Log("CertData : ");
		Debug.Log(certificate.GetRawCertDataString());
		Debug.Log("----------------------------------------------------------------");
	}
}
