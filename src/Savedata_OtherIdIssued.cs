/// <summary>
/// The transfer ID and code last issued for this account (Other menu), kept until they expire or a
/// takeover replaces the account.
/// </summary>
public class Savedata_OtherIdIssued : ISavedata
{
	public string uid { get; set; }
	public string code { get; set; }
	public MyDateTime expiration { get; set; }
}
