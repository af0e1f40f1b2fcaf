using System;

/// <summary>A text message received by an IWSDriver.</summary>
public class WSMessageEventArgs : EventArgs {
	public string Message { get; private set; }

	public WSMessageEventArgs(string message) {
		Message = message;
	}
}
