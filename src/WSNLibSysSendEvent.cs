/// <summary>
/// Bodies of the system messages the client sends (connect, disconnect, heartbeat reply and the
/// public key of the key exchange).
/// </summary>
public class WSNLibSysSendEvent {
	public class Connect {
		public string pass { get; set; }
		/// <summary>The last user message id received from the server, so it can resend the rest.</summary>
		public int s2cId { get; set; }
		public uint c2sId { get; set; }
		public Connect() {
		}
		public Connect(string pass, int s2cId, uint c2sId) {
			this.pass = pass;
			this.s2cId = s2cId;
			this.c2sId = c2sId;
		}
	}

	public class Disconnect {
		public int reason { get; set; }
		public Disconnect() {
		}
		public Disconnect(int reason) {
			this.reason = reason;
		}
	}

	public class HeartBeatResp {
		public string sig { get; set; }
		public HeartBeatResp() {
		}
		public HeartBeatResp(string sig) {
			this.sig = sig;
		}
	}

	public class NotifyPublicKey {
		public string publicKey { get; set; }
		public NotifyPublicKey() {
		}
		public NotifyPublicKey(string publicKey) {
			this.publicKey = publicKey;
		}
	}
}
