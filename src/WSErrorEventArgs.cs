using System;

/// <summary>An error reported by an IWSDriver.</summary>
public class WSErrorEventArgs : EventArgs {
	public string Message { get; private set; }

	public WSErrorEventArgs(string message) {
		Message = message;
	}
}
