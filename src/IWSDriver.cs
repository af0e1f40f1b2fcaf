/*
 * WebSocket transport contract: callers connect, send text or bytes and close, while messages,
 * errors, open, close and certificate checks arrive as events; a certificate handler records its
 * verdict in isValidCert.
 */
using UnityEngine;
using System;

public interface IWSDriver {
	event EventHandler<WSMessageEventArgs> receivedEvent;
	event EventHandler<WSBinaryMessageEventArgs> receivedBinaryEvent;
	event EventHandler<WSErrorEventArgs> errorEvent;
	event EventHandler connectionOpenEvent;
	event EventHandler connectionCloseEvent;
	event EventHandler<WSCertEventArgs> certificateEvent;
	
	bool isConnected { get; }
	bool isValidCert { get; set; }

	bool connect(WSNLibConnectURL URLInfo);
	bool close();
	bool sendMessage(string message);
	bool sendMessage(byte[] message);
	void setOption(int option, string value);
	string getOption(int option);
}
