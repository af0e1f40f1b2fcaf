using System;

/// <summary>
/// The session of the logged-in account, kept only in memory.
/// </summary>
public class LoginSessionParams
{
	public string session_key = string.Empty;
	public string session_id = string.Empty;
	public string session_id2 = string.Empty;

	/// <summary>Takes the session of a reply; a reply without one leaves the session empty.</summary>
	public void Set(LoginCheckparams from)
	{
		session_key = from.session_key ?? string.Empty;
		session_id = from.session_id ?? string.Empty;
		session_id2 = from.session_id2 ?? string.Empty;
	}

	/// <summary>The saved account with this session on it.</summary>
	public LoginCheckparams JoinLoginCheckParams(LoginCheckparams saved)
	{
		saved.session_key = session_key;
		saved.session_id = session_id;
		saved.session_id2 = session_id2;
		return saved;
	}
}
