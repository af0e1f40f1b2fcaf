using System;

/// <summary>
/// Tells which awaited reply did not come in time: its message type ("SYS"/"USER"), its event id
/// and the wait in milliseconds.
/// </summary>
public class WSNLibTimeoutEventArgs : EventArgs {
	public string type { get; private set; }
	public string eventId { get; private set; }
	public uint timeout { get; private set; }

	public WSNLibTimeoutEventArgs(string type, string eventId, uint timeout) {
		this.type = type;
		this.eventId = eventId;
		this.timeout = timeout;
	}
}
