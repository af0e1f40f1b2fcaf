using System;

/// <summary>
/// The reply of StartTakeover: the transfer ID and code another device enters to take this account
/// over, and until when they are valid.
/// </summary>
[Serializable]
public class TakeoverStart : ISetting
{
	public string uid { get; set; }
	public string code { get; set; }
	public MyDateTime expiration { get; set; }
}
