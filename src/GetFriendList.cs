using System;
using System.Collections.Generic;

/// <summary>
/// A friend list as GetFriendList answers it: the friends (or the requests received) and their
/// count. The screens remove released or answered entries locally and keep friendNum equal to the
/// list count.
/// </summary>
[Serializable]
public class GetFriendList : ISetting
{
	public List<FriendData> friendList { get; set; }
	public int friendNum { get; set; }

	public GetFriendList()
	{
		friendList = new List<FriendData>();
	}
}
