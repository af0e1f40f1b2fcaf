/// <summary>
/// The session the room server gave this client: its vsid, the pass to reconnect with, and the
/// last message ids each side has received (server to client, client to server).
/// </summary>
public class WSNLibConnectInfo {
	public string vsid;
	public string pass;
	public uint s2cId;
	public uint c2sId;
}
