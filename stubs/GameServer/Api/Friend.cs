// Stand-in for the game's server: friends (list, requests and replies, release, search by user id) and invites.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Account
	{
		/// <summary>gameuser_ids of this player's friends, in the order they became friends.</summary>
		public List<string> friends = new List<string>();
		/// <summary>gameuser_ids of the players whose friend request waits for this player's answer.</summary>
		public List<string> friend_requests = new List<string>();
		/// <summary>gameuser_ids of friends and requests this player has not seen in a list yet.</summary>
		public List<string> friend_new = new List<string>();
		/// <summary>The user id this player entered as the one who invited them ("" or null: none).</summary>
		public string invited_by;
		/// <summary>When the player last logged in (UTC, "yyyy-MM-dd HH:mm:ss"), as the friend lists show it; set by Login.</summary>
		public string last_login;
	}

	public static class FriendApi
	{
		// The data statuses the client maps (LoadJsons_SearchUserFromUid, LoadJsons_ReplyRequestFriend, LoadJsons_InviteUser).
		public const int NotFound = 260001;
		public const int FriendAlready = 260002;
		public const int FriendRequestAlready = 260003;
		public const int MaxValue = 260011;
		public const int MaxValueTarget = 260012;
		public const int FriendRegist = 260013;
		public const int NoRequest = 260014;
		public const int InvalidInvite = 261001;
		public const int InvalidUid = 261002;

		/// <summary>The count the profile shows on the friend-request badge.</summary>
		public static int RequestCount(Account a)
		{
			return a.friend_requests.Count;
		}

		/// <summary>friend_status 1: the friends; 3: the requests received. update_flag 1 marks them as seen.</summary>
		[Api("GetFriendList")]
		static Reply GetFriendList(Request r)
		{
			Account a = r.Account;
			List<string> ids = r.Int("friend_status") == 3 ? a.friend_requests : a.friends;
			var list = new List<Dictionary<string, object>>();
			foreach (string id in ids)
			{
				Account other = r.Server.Store.ById(id);
				if (other != null)
				{
					Dictionary<string, object> row = PlayerRow(other);
					row["flag"] = a.friend_new.Contains(id) ? 1 : 0;
					list.Add(row);
				}
			}
			if (r.Int("update_flag") == 1)
			{
				a.friend_new.RemoveAll(ids.Contains);
			}
			return Reply.Ok(new Dictionary<string, object> { { "friendNum", list.Count }, { "friendList", list } });
		}

		[Api("FriendRelease")]
		static Reply FriendRelease(Request r)
		{
			Account a = r.Account;
			Account other = r.Server.Store.ById(r.Str("gameuser_id"));
			a.friends.Remove(r.Str("gameuser_id"));
			a.friend_new.Remove(r.Str("gameuser_id"));
			if (other != null)
			{
				other.friends.Remove(a.gameuser_id);
				other.friend_new.Remove(a.gameuser_id);
			}
			return Reply.Ok();
		}

		/// <summary>
		/// The player with this user id, unless it is nobody or the player themself (not found), a friend
		/// already, or someone the player has asked already.
		/// </summary>
		[Api("SearchUserFromUid")]
		static Reply SearchUserFromUid(Request r)
		{
			Account a = r.Account;
			Account other = ByUid(r, r.Str("user_uid"));
			int status = Check(a, other);
			if (status != 0)
			{
				return Reply.Status(status);
			}
			return Reply.Ok(PlayerRow(other));
		}

		[Api("RequestFriend")]
		static Reply RequestFriend(Request r)
		{
			Account a = r.Account;
			Account other = r.Server.Store.ById(r.Str("gameuser_id"));
			int status = Check(a, other);
			if (status == 0 && a.friends.Count >= a.maxFriend)
			{
				status = MaxValue;
			}
			else if (status == 0 && other.friends.Count >= other.maxFriend)
			{
				status = MaxValueTarget;
			}
			if (status != 0)
			{
				return Reply.Status(status);
			}
			other.friend_requests.Add(a.gameuser_id);
			other.friend_new.Add(a.gameuser_id);
			return Reply.Ok();
		}

		/// <summary>consent 1 makes the two friends (a full list on either side keeps the request waiting); 0 drops the request.</summary>
		[Api("ReplyRequestFriend")]
		static Reply ReplyRequestFriend(Request r)
		{
			Account a = r.Account;
			string id = r.Str("gameuser_id");
			Account other = r.Server.Store.ById(id);
			if (other == null || !a.friend_requests.Contains(id))
			{
				return Reply.Status(NoRequest);
			}
			if (r.Int("consent") == 1)
			{
				if (a.friends.Contains(id))
				{
					a.friend_requests.Remove(id);
					return Reply.Status(FriendRegist);
				}
				if (a.friends.Count >= a.maxFriend)
				{
					return Reply.Status(MaxValue);
				}
				if (other.friends.Count >= other.maxFriend)
				{
					return Reply.Status(MaxValueTarget);
				}
				a.friend_requests.Remove(id);
				a.friends.Add(id);
				other.friends.Add(a.gameuser_id);
				other.friend_new.Add(a.gameuser_id);
				other.friend_requests.Remove(a.gameuser_id);
				return Reply.Ok();
			}
			a.friend_requests.Remove(id);
			a.friend_new.Remove(id);
			return Reply.Ok();
		}

		/// <summary>The player's user id, how many players entered it as their inviter, and the inviter they entered.</summary>
		[Api("GetInviteTopData")]
		static Reply GetInviteTopData(Request r)
		{
			Account a = r.Account;
			int invites = r.Server.Store.Accounts.Count(c => c.invited_by == a.user_uid);
			return Reply.Ok(new Dictionary<string, object>
			{
				{ "userUid", int.Parse(a.user_uid) },
				{ "numInvite", invites },
				{ "inviteStatus", string.IsNullOrEmpty(a.invited_by) ? 0 : 1 },
				{ "inviteHistoryId", string.IsNullOrEmpty(a.invited_by) ? 0 : int.Parse(a.invited_by) },
			});
		}

		/// <summary>Enters the inviter once; the player's own id counts as invalid, an unknown id as an invalid uid.</summary>
		[Api("InviteUser")]
		static Reply InviteUser(Request r)
		{
			Account a = r.Account;
			Account inviter = ByUid(r, r.Str("user_uid"));
			if (!string.IsNullOrEmpty(a.invited_by) || inviter == a)
			{
				return Reply.Status(InvalidInvite);
			}
			if (inviter == null)
			{
				return Reply.Status(InvalidUid);
			}
			a.invited_by = inviter.user_uid;
			return Reply.Ok();
		}

		/// <summary>
		/// A player as the friend lists, the search and the quest helpers show them (FriendData): name, level,
		/// last login and the main team's leader and sub-leader (slots 0 and 1) as cards.
		/// </summary>
		public static Dictionary<string, object> PlayerRow(Account a)
		{
			var row = new Dictionary<string, object>
			{
				{ "gameuserId", a.gameuser_id },
				{ "nickname", a.nickname },
				{ "level", a.level },
			};
			// What the player lacks is left out: the client reads a JSON null as the text ":Missing".
			if (a.last_login != null)
			{
				row["lastLoginDate"] = new Dictionary<string, object> { { "date", a.last_login }, { "timezone_type", 3 }, { "timezone", "UTC" } };
			}
			for (int slot = 0; slot < 2; slot++)
			{
				Card card = Leader(a, slot);
				if (card != null)
				{
					row[slot == 0 ? "inventoryLeader" : "inventorySubLeader"] = CardRow(card);
				}
			}
			return row;
		}

		/// <summary>The master id of the main team's leader (slot 0) or sub-leader (slot 1); 0 when the slot is empty.</summary>
		public static int LeaderMstId(Account a, int slot)
		{
			Card card = Leader(a, slot);
			return card == null ? 0 : card.inventoryId;
		}

		static Card Leader(Account a, int slot)
		{
			Deck deck = a.Decks().FirstOrDefault(d => d.deckId == a.mainDeckId);
			return deck != null && deck.ids.Count > slot ? a.CardById(deck.ids[slot]) : null;
		}

		/// <summary>A card as the client's TrnMonster reads it (inventoryId and mstId both name the master).</summary>
		static Dictionary<string, object> CardRow(Card c)
		{
			return new Dictionary<string, object>
			{
				{ "userInventoryId", c.userInventoryId }, { "inventoryId", c.inventoryId }, { "mstId", c.mstId },
				{ "level", c.level }, { "exp", c.exp }, { "limitbreakCount", c.limitbreakCount },
				{ "skillId", c.skillId }, { "skillLevel", c.skillLevel.ToString() },
			};
		}

		/// <summary>The account whose user id has this number (the client sends it without the leading zeros it shows).</summary>
		static Account ByUid(Request r, string uid)
		{
			long number;
			if (!long.TryParse(uid, out number))
			{
				return null;
			}
			return r.Server.Store.Accounts.FirstOrDefault(c => long.TryParse(c.user_uid, out long v) && v == number);
		}

		/// <summary>Why the player cannot ask other to be a friend, or 0.</summary>
		static int Check(Account a, Account other)
		{
			if (other == null || other == a)
			{
				return NotFound;
			}
			if (a.friends.Contains(other.gameuser_id))
			{
				return FriendAlready;
			}
			if (other.friend_requests.Contains(a.gameuser_id))
			{
				return FriendRequestAlready;
			}
			return 0;
		}
	}
}
