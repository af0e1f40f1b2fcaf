// Stand-in for the game's server: the Other menu's calls. Serial-code campaigns and entering a code (each code works once
// across all accounts; a player enters one code per campaign), the player's code history, the transfer ID and code
// (StartTakeover) and the social-linkage reports (store review, Twitter link, tweet). A code's reward goes to the present box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class SerialUse
	{
		public int cpId;
		public string code;
		/// <summary>UTC, "yyyy-MM-dd HH:mm:ss".</summary>
		public string createDate;
	}

	public class SocialReport
	{
		public int social_type;
		public long create_date;
	}

	public partial class Account
	{
		public List<SerialUse> serialUses = new List<SerialUse>();
		/// <summary>The transfer code issued last (StartTakeover) and until when it is valid (UTC).</summary>
		public string takeoverCode;
		public string takeoverExpiration;
		public List<SocialReport> socialReports = new List<SocialReport>();
	}

	public static class OtherApi
	{
		public const int SerialDuplicate = 250001;
		public const int SerialNotStarted = 250002;
		public const int SerialUsed = 250003;
		public const int SerialFinished = 250004;
		public const int SerialInvalid = 250005;

		const string DateFormat = "yyyy-MM-dd HH:mm:ss";
		static readonly Random s_Random = new Random();

		/// <summary>A campaign: its codes, its entry period (UTC) and the coins a code puts in the present box.</summary>
		public sealed class Campaign
		{
			public int cpId;
			public string name;
			public DateTime startDate;
			public DateTime endDate;
			public int money;
			public string[] codes;
		}

		public static readonly Campaign[] Campaigns =
		{
			new Campaign { cpId = 1, name = "Welcome campaign", startDate = new DateTime(2020, 1, 1), endDate = new DateTime(2099, 12, 31),
				money = 10000, codes = new[] { "WELCOME0001", "WELCOME0002", "WELCOME0003" } },
			new Campaign { cpId = 2, name = "Past campaign", startDate = new DateTime(2020, 1, 1), endDate = new DateTime(2020, 12, 31),
				money = 5000, codes = new[] { "PAST0001" } },
		};

		static Dictionary<string, object> Date(string utc)
		{
			return new Dictionary<string, object> { { "date", utc }, { "timezone_type", 3 }, { "timezone", "UTC" } };
		}

		[Api("GetSerialCodeList")]
		static Reply GetSerialCodeList(Request r)
		{
			return Reply.Ok(Campaigns.Select(c => new Dictionary<string, object> {
				{ "cpId", c.cpId.ToString() }, { "name", c.name }, { "endDate", c.endDate.ToString(DateFormat) },
			}).ToArray());
		}

		[Api("SerialCode")]
		static Reply SerialCode(Request r)
		{
			Account a = r.Account;
			string code = (r.Str("code") ?? "").Trim();
			Campaign c = Campaigns.FirstOrDefault(x => x.cpId == r.Int("cp_id"));
			if (c == null || !c.codes.Contains(code)) return Reply.Status(SerialInvalid);
			DateTime now = DateTime.UtcNow;
			if (now < c.startDate) return Reply.Status(SerialNotStarted);
			if (now > c.endDate) return Reply.Status(SerialFinished);
			if (r.Server.Store.Accounts.Any(x => x.serialUses.Any(u => u.code == code))) return Reply.Status(SerialUsed);
			if (a.serialUses.Any(u => u.cpId == c.cpId)) return Reply.Status(SerialDuplicate);
			a.serialUses.Add(new SerialUse { cpId = c.cpId, code = code, createDate = now.ToString(DateFormat) });
			PresentApi.Give(a, PresentApi.Money, 0, c.money);
			return Reply.Ok();
		}

		[Api("GetSerialCodeHistoryList")]
		static Reply GetSerialCodeHistoryList(Request r)
		{
			return Reply.Ok(r.Account.serialUses.Select(u => new Dictionary<string, object> {
				{ "cpId", u.cpId.ToString() }, { "code", u.code }, { "createDate", u.createDate },
			}).ToArray());
		}

		/// <summary>
		/// Issues a new transfer code for the account (the ID is the account's user id); the code
		/// issued before stops being valid. Valid for 7 days.
		/// </summary>
		[Api("StartTakeover")]
		static Reply StartTakeover(Request r)
		{
			Account a = r.Account;
			const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			a.takeoverCode = new string(Enumerable.Range(0, 8).Select(i => letters[s_Random.Next(letters.Length)]).ToArray());
			a.takeoverExpiration = DateTime.UtcNow.AddDays(7).ToString(DateFormat);
			return Reply.Ok(new[] { new Dictionary<string, object> {
				{ "uid", a.user_uid }, { "code", a.takeoverCode }, { "expiration", Date(a.takeoverExpiration) },
			} });
		}

		[Api("SocialLinkage")]
		static Reply SocialLinkage(Request r)
		{
			r.Account.socialReports.Add(new SocialReport { social_type = r.Int("social_type"), create_date = r.Long("create_date") });
			return Reply.Ok();
		}
	}
}
