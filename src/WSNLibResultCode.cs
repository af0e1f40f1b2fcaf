/// <summary>
/// A result code of the room server (connect result, disconnect reason); anything but SUCCESS is
/// an error.
/// </summary>
public class WSNLibResultCode {
	public enum ErrorCodeFlag {
		SUCCESS = 0,
	}

	public int intVal { get; private set; }

	public WSNLibResultCode(int code) {
		intVal = code;
	}

	public WSNLibResultCode(ErrorCodeFlag code) : this((int)code) {
	}

	public bool isError {
		get { return intVal != (int)ErrorCodeFlag.SUCCESS; }
	}
}
