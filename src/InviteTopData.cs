using System;

/// <summary>
/// The player's invite data: their own user id, how many players entered it as their inviter, and
/// whether (inviteStatus nonzero) and whom (inviteHistoryId, a user id) they entered themselves.
/// </summary>
[Serializable]
public class InviteTopData : ISetting
{
	public int userUid { get; set; }
	public int numInvite { get; set; }
	public int inviteStatus { get; set; }
	public int inviteHistoryId { get; set; }
}
