/// <summary>
/// Bodies of the system messages the room server sends.
/// </summary>
public class WSNLibSysRcvEvent {
	public class ConnectResp {
		public int result { get; set; }
		public string vsid { get; set; }
		public string pass { get; set; }
		public uint s2cId { get; set; }
		public uint c2sId { get; set; }
	}

	/// <summary>
	/// crypto tells whether the connection is ciphered; prime and publicKey are key strings (see
	/// WSCipherKey) of the Diffie-Hellman prime and the server's public key.
	/// </summary>
	public class PackKeyExchangeResp {
		public bool crypto { get; set; }
		public string prime { get; set; }
		public string publicKey { get; set; }
	}

	public class DisconnectNotify {
		public int reason { get; set; }
	}

	public class HeartBeat {
		public string sig { get; set; }
	}
}
