/// <summary>
/// An error of the room connection. isError marks the ones that end the connection (the wrapper
/// resets, WSConnect reports a disconnect); the others (a lost packet, a reply awaited twice, a
/// user reply that did not come) leave it open.
/// </summary>
public class WSNLibClientError {
	public enum ErrorCode {
		SYS_ERR_DRIVER_ERROR = 1000,
		SYS_ERR_CONNECT_FAILED,
		SYS_ERR_KEY_EXCHANGE_FAILED,
		SYS_ERR_RESPONSE_TIMEOUT,
		SYS_ERR_RECIEVE_PACKET_LOST,
		SYS_ERR_RESEND_FAILED,
		SYS_ERR_RESPONSE_NOT_WAIT,
		SYS_ERR_DISCONNECT_NOTIFY,
	}

	public WSNLibResultCode resultCode { get; private set; }
	public ErrorCode errorCode { get; private set; }
	public string message { get; private set; }
	/// <summary>What the error is about; for a response timeout, the WSNLibResponse that timed out.</summary>
	public object errorInfo { get; private set; }

	public WSNLibClientError(WSNLibResultCode resultCode, ErrorCode errorCode, string message, object errorInfo) {
		this.resultCode = resultCode;
		this.errorCode = errorCode;
		this.message = message;
		this.errorInfo = errorInfo;
	}

	/// <summary>Raised by the connection library itself (every SYS_ERR code).</summary>
	public bool isSystemError {
		get { return errorCode >= ErrorCode.SYS_ERR_DRIVER_ERROR && errorCode <= ErrorCode.SYS_ERR_DISCONNECT_NOTIFY; }
	}

	public bool isError {
		get {
			switch(errorCode) {
			case ErrorCode.SYS_ERR_RECIEVE_PACKET_LOST:
			case ErrorCode.SYS_ERR_RESPONSE_NOT_WAIT:
				return false;
			case ErrorCode.SYS_ERR_RESPONSE_TIMEOUT:
				// Only a system reply (connect, key exchange) that never comes ends the connection.
				WSNLibResponse resp = errorInfo as WSNLibResponse;
				return resp != null && resp.eventType == "SYS";
			default:
				return true;
			}
		}
	}
}
