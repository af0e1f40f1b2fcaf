using UnityEngine;

/// <summary>
/// Opens the device's mail app with a message ready to send (a mailto: link).
/// </summary>
public class SocialMail
{
	/// <summary>
	/// The line break to put in message texts; Send escapes it with the rest.
	/// </summary>
	public static readonly string linefeed = "\n";

	/// <summary>
	/// The link is put on its own line after the body.
	/// </summary>
	public static void Send(string subject, string body, string linkUrl)
	{
		string text = string.IsNullOrEmpty(linkUrl) ? body : body + linefeed + linkUrl;
		Application.OpenURL("mailto:?subject=" + System.Uri.EscapeDataString(subject) + "&body=" + System.Uri.EscapeDataString(text));
	}
}
