/// <summary>
/// A failed login or account creation: loads ErrorLocation, which shows the dialog for the kind of
/// failure (retry the login check or go back to the title; a network error only goes back).
/// </summary>
public class LLState_LoginError : LLState_Base<ErrorLocation>
{
	public enum Viewtype
	{
		LOGINERROR,
		NETWORKERROR,
		NETWORKERROR_NOTFOUNDWIFI,
	}

	public LLState_LoginError() : this(Viewtype.LOGINERROR)
	{
	}

	public LLState_LoginError(Viewtype type)
	{
		callback += () => {
			(location_hundler as ErrorLocation).createDialog(type);
		};
	}
}
