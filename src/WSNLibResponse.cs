using System;
using System.Threading;

/// <summary>
/// Waits for one reply: startCheckResponse arms a timer of the given milliseconds, and unless
/// recieveResponse comes first, onTimeout is raised (on a timer thread) with this as sender.
/// </summary>
public class WSNLibResponse {
	public event EventHandler<WSNLibTimeoutEventArgs> onTimeout;

	public string eventType { get; private set; }
	public string eventId { get; private set; }
	public uint timeout { get; private set; }

	private System.Threading.Timer timer;
	private readonly object timerLock = new object();

	public void startCheckResponse(string eventType, string eventId, uint timeout) {
		this.eventType = eventType;
		this.eventId = eventId;
		this.timeout = timeout;
		lock(timerLock) {
			if(timer != null) {
				timer.Dispose();
			}
			timer = new System.Threading.Timer(onTimer, null, (long)timeout, Timeout.Infinite);
		}
	}

	public void recieveResponse() {
		lock(timerLock) {
			if(timer != null) {
				timer.Dispose();
				timer = null;
			}
		}
	}

	void onTimer(object state) {
		lock(timerLock) {
			if(timer == null) {
				return;
			}
			timer.Dispose();
			timer = null;
		}
		if(onTimeout != null) {
			onTimeout(this, new WSNLibTimeoutEventArgs(eventType, eventId, timeout));
		}
	}
}
