using System;

/// <summary>A binary message received by an IWSDriver.</summary>
public class WSBinaryMessageEventArgs : EventArgs {
	public byte[] Message { get; private set; }

	public WSBinaryMessageEventArgs(byte[] message) {
		Message = message;
	}
}
