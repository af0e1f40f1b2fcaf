using System;

/// <summary>
/// The player found by a search by user id; FriendSearchResult shows it and sends the request to
/// its gameuserId.
/// </summary>
[Serializable]
public class FindFriendData : FriendData
{
}
