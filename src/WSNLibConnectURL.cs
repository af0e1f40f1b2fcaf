/// <summary>
/// Where and how to connect to a room server: the socket address is
/// ws://host:port/serverVersion (wss with SSL), and pass is the room's pass from the matching API.
/// </summary>
public class WSNLibConnectURL {
	public string host;
	public int port;
	public string serverVersion;
	public string pass;
	public bool isUseSSL;

	public string cipherMethod = "AES-256-CBC";
	public int maxRetryCount = 3;
	/// <summary>How many sent packets are kept to resend after a reconnect.</summary>
	public int sendPacketBuffer = 32;
	/// <summary>Milliseconds to wait for the reply to a system request (connect, key exchange).</summary>
	public uint sysRespTimeout = 10000;

	public WSNLibConnectURL(string host, int port, string serverVersion, string pass, bool isUseSSL) {
		this.host = host;
		this.port = port;
		this.serverVersion = serverVersion;
		this.pass = pass ?? string.Empty;
		this.isUseSSL = isUseSSL;
	}

	public string url {
		get {
			return (isUseSSL ? "wss://" : "ws://") + host + ":" + port + "/" + (serverVersion ?? string.Empty);
		}
	}
}
