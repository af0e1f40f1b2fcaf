using System;
using System.Collections.Generic;
using WebSocketSharp;

/// <summary>
/// IWSDriver on websocket-sharp. The socket's events come on its own threads and are passed on as
/// they are; the wrapper above queues what the game reads.
/// </summary>
public class WebSocketSharpDriver : IWSDriver {
	public event EventHandler<WSMessageEventArgs> receivedEvent;
	public event EventHandler<WSBinaryMessageEventArgs> receivedBinaryEvent;
	public event EventHandler<WSErrorEventArgs> errorEvent;
	public event EventHandler connectionOpenEvent;
	public event EventHandler connectionCloseEvent;
	public event EventHandler<WSCertEventArgs> certificateEvent;

	private WebSocket socket;
	private readonly Dictionary<int, string> options = new Dictionary<int, string>();

	public bool isConnected {
		get { return socket != null && socket.ReadyState == WebSocketState.Open; }
	}

	/// <summary>Set by the certificate listener: whether the server certificate is accepted.</summary>
	public bool isValidCert { get; set; }

	public bool connect(WSNLibConnectURL URLInfo) {
		close();
		try {
			socket = new WebSocket(URLInfo.url);
			socket.Log.Output = (data, file) => {};
			socket.OnMessage += (sender, e) => {
				if(e.IsBinary) {
					if(receivedBinaryEvent != null) receivedBinaryEvent(this, new WSBinaryMessageEventArgs(e.RawData));
				} else if(e.IsText) {
					if(receivedEvent != null) receivedEvent(this, new WSMessageEventArgs(e.Data));
				}
			};
			socket.OnError += (sender, e) => {
				if(errorEvent != null) errorEvent(this, new WSErrorEventArgs(e.Message));
			};
			socket.OnClose += (sender, e) => {
				if(connectionCloseEvent != null) connectionCloseEvent(this, EventArgs.Empty);
			};
			if(URLInfo.isUseSSL) {
				socket.SslConfiguration.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => {
					isValidCert = false;
					if(certificateEvent != null) certificateEvent(this, new WSCertEventArgs(certificate));
					return isValidCert;
				};
			}
			// Connects on a worker thread (the package's ConnectAsync relies on Delegate.BeginInvoke,
			// which .NET does not have). The open is told only once Connect has returned: a message that
			// reaches the package while it is still raising its own OnOpen would go to BeginInvoke too.
			WebSocket connecting = socket;
			System.Threading.ThreadPool.QueueUserWorkItem(state => {
				connecting.Connect();
				if(connecting == socket && connecting.ReadyState == WebSocketState.Open && connectionOpenEvent != null) {
					connectionOpenEvent(this, EventArgs.Empty);
				}
			});
			return true;
		}
		catch(Exception e) {
			if(errorEvent != null) errorEvent(this, new WSErrorEventArgs(e.Message));
			return false;
		}
	}

	public bool close() {
		if(socket == null) {
			return false;
		}
		WebSocket closing = socket;
		socket = null;
		if(closing.ReadyState == WebSocketState.Open || closing.ReadyState == WebSocketState.Connecting) {
			System.Threading.ThreadPool.QueueUserWorkItem(state => closing.Close());
		}
		return true;
	}

	public bool sendMessage(string message) {
		if(!isConnected) {
			return false;
		}
		socket.Send(message);
		return true;
	}

	public bool sendMessage(byte[] message) {
		if(!isConnected) {
			return false;
		}
		socket.Send(message);
		return true;
	}

	/// <summary>Driver options, kept by id for whoever set them.</summary>
	public void setOption(int option, string value) {
		options[option] = value;
	}

	public string getOption(int option) {
		string value;
		return options.TryGetValue(option, out value) ? value : null;
	}
}
