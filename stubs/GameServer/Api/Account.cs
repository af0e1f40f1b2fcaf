// Stand-in for the game's server: the account calls (login, account creation and fix, profile, nickname, game start,
// the end of a takeover, the daily login bonus and the login event's, tutorial state, play logs) and the profile state of an account. (The transfer code is issued
// by StartTakeover in Other.cs.)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;

namespace GameServer
{
	public partial class Account
	{
		public string nickname = "";
		public int level = 1;
		public long exp;
		public int stamina = 20;
		public int maxStamina = 20;
		public int freePoint;
		public int paidPoint;
		public int friendPoint;
		public int maxFriend = 20;
		public int maxInventory = 100;
		/// <summary>The inventory id the game was started with (InitGame); 0 before.</summary>
		public int init_inventory_id;

		public int tutorial_step;
		public bool tutorial_state;
		/// <summary>The character drawn in the tutorial, reported when the tutorial ends.</summary>
		public int tutorial_inventory_id;

		/// <summary>Stamps received on the daily sheet so far.</summary>
		public int login_stamp;
		/// <summary>When the next daily bonus is due (UTC, TimeFormat); a new account's first is due from the start of its day.</summary>
		public string login_bonus_next;
		/// <summary>Stamps received on the login event's sheet so far, and when its next is due (UTC, TimeFormat; null: due now).</summary>
		public int event_login_stamp;
		public string event_login_bonus_next;

		/// <summary>The play logs the game uploaded (ClientLogNotification), oldest first.</summary>
		public List<string> client_logs = new List<string>();
	}

	/// <summary>One prize of the daily login bonus sheet.</summary>
	public sealed class StampPrize
	{
		public int stamp;
		/// <summary>0 card, 1/2 ball, 3 coin, 5 friend points, 7 limit-break material, 8 trade ticket.</summary>
		public int category;
		public int itemId;
		public string name;
		public int amount;
	}

	/// <summary>A login event: while it runs (its period, UTC), each day's login stamps the next square of its sheet.</summary>
	public sealed class LoginCampaign
	{
		public string name;
		public DateTime startDate;
		public DateTime endDate;
		public StampPrize[] sheet;

		public bool Runs(DateTime now)
		{
			return startDate <= now && now <= endDate;
		}
	}

	public static class AccountApi
	{
		const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
		/// <summary>The game's day starts at midnight in Japan (UTC+9).</summary>
		static readonly TimeSpan DayOffset = TimeSpan.FromHours(9);
		const int NicknameMax = 10;

		/// <summary>The daily sheet: one prize per stamp, starting over after the last.</summary>
		public static readonly StampPrize[] DailySheet =
		{
			new StampPrize { stamp = 1, category = 3, name = "Coin x1000", amount = 1000 },
			new StampPrize { stamp = 2, category = 5, name = "Friend points x100", amount = 100 },
			new StampPrize { stamp = 3, category = 3, name = "Coin x3000", amount = 3000 },
			new StampPrize { stamp = 4, category = 5, name = "Friend points x200", amount = 200 },
			new StampPrize { stamp = 5, category = 1, name = "Ball x1", amount = 1 },
		};

		public static readonly LoginCampaign LoginEvent = new LoginCampaign
		{
			name = "Harvest login event", startDate = new DateTime(2020, 1, 1), endDate = new DateTime(2099, 12, 31),
			sheet = new[]
			{
				new StampPrize { stamp = 1, category = 3, name = "Coin x500", amount = 500 },
				new StampPrize { stamp = 2, category = 5, name = "Friend points x50", amount = 50 },
				new StampPrize { stamp = 3, category = 1, name = "Ball x1", amount = 1 },
			},
		};

		public static Func<DateTime> Now = () => DateTime.UtcNow;

		// ---- login and accounts ----

		[Api("Login", NoSession = true)]
		[Api("Login2", NoSession = true)]
		static Reply Login(Request r)
		{
			Account a = r.Server.Store.ById(r.Str("gameuser_id"));
			if (a == null || a.password != r.Str("password"))
			{
				return Reply.Error(ResultCode.AccountNotFound);
			}
			a.session_key = Token();
			a.session_id = Token();
			a.session_id2 = Token();
			if (string.IsNullOrEmpty(a.user_uid))
			{
				a.user_uid = NewUid(r.Server.Store);
			}
			a.last_login = Format(Now());
			r.Account = a;
			Reply reply = Reply.Ok();
			reply.Extra["tutorial_state"] = a.tutorial_state;
			return reply;
		}

		/// <summary>
		/// A new account (app_id, gameuser_id, password at the top of the reply). A device the server already holds
		/// an account for (backup_id) is answered "need_fix" with that account's app_id, unless skip=1 asks for a new one.
		/// </summary>
		[Api("CreateAccount", NoSession = true)]
		[Api("CreateAccount2", NoSession = true)]
		static Reply CreateAccount(Request r)
		{
			Store store = r.Server.Store;
			string device = r.Str("backup_id");
			Account known = string.IsNullOrEmpty(device) ? null : store.Accounts.FirstOrDefault(c => c.device_id == device);
			if (known != null && r.Str("skip") != "1")
			{
				Reply fix = Reply.Ok();
				fix.ResultInfo = "need_fix";
				fix.Extra["app_id"] = known.app_id;
				return fix;
			}
			var a = new Account
			{
				gameuser_id = (store.NextId++).ToString(CultureInfo.InvariantCulture),
				app_id = Token(),
				password = Token(),
				device_id = known == null ? device : null,
				login_bonus_next = Format(DayStart(Now())),
			};
			a.user_uid = NewUid(store);
			store.Accounts.Add(a);
			return AccountReply(a);
		}

		/// <summary>The account held for this device: its app_id (from CreateAccount's need_fix) and device must match.</summary>
		[Api("FixCreateAccount", NoSession = true)]
		[Api("FixCreateAccount2", NoSession = true)]
		static Reply FixCreateAccount(Request r)
		{
			string device = r.Str("backup_id");
			Account a = r.Server.Store.Accounts.FirstOrDefault(c => c.app_id == r.Str("app_id"));
			if (a == null || string.IsNullOrEmpty(device) || a.device_id != device)
			{
				return Reply.Error(ResultCode.AccountNotFound);
			}
			return AccountReply(a);
		}

		static Reply AccountReply(Account a)
		{
			Reply reply = Reply.Ok();
			reply.Extra["app_id"] = a.app_id;
			reply.Extra["gameuser_id"] = a.gameuser_id;
			reply.Extra["password"] = a.password;
			reply.Extra["tutorial_state"] = a.tutorial_state;
			return reply;
		}

		// ---- profile ----

		[Api("GetUserData")]
		static Reply GetUserData(Request r)
		{
			Account a = r.Account;
			DateTime now = Now();
			DateTime next;
			return Reply.Ok(new Dictionary<string, object>
			{
				{ "gameuserId", a.gameuser_id },
				{ "userUid", int.Parse(a.user_uid, CultureInfo.InvariantCulture) },
				{ "nickname", a.nickname },
				{ "level", a.level },
				{ "exp", a.exp },
				{ "stamina", a.stamina },
				{ "maxStamina", a.maxStamina },
				{ "money", a.money },
				{ "freePoint", a.freePoint },
				{ "paidPoint", a.paidPoint },
				{ "totalPaidPoint", a.freePoint + a.paidPoint },
				{ "friendPoint", a.friendPoint },
				{ "maxFriend", a.maxFriend },
				{ "maxInventory", a.maxInventory },
				{ "mainDeckId", a.mainDeckId },
				{ "presentNum", a.presents.Count },
				{ "FriendRequest", FriendApi.RequestCount(a) },
				{ "nowDataTime", new Dictionary<string, object> { { "date", Format(now) }, { "timezone_type", 3 }, { "timezone", "UTC" } } },
				{ "StartDateTime", Format(DayStart(now)) },
				{ "NormalNextLoginBonusDate", TryParse(a.login_bonus_next, out next) ? Format(next) : Format(default(DateTime)) },
				{ "EventNextLoginBonusDate", !LoginEvent.Runs(now) ? Format(default(DateTime)) : TryParse(a.event_login_bonus_next, out next) ? Format(next) : Format(DayStart(now)) },
			});
		}

		/// <summary>data_status: 121001 empty, 121002 unchanged, 121004 too long, 121005 a character a name may not hold.</summary>
		[Api("ChangeNickName")]
		static Reply ChangeNickName(Request r)
		{
			string name = (r.Str("nickname") ?? "").Trim();
			if (name.Length == 0)
			{
				return Reply.Status(121001);
			}
			if (name == r.Account.nickname)
			{
				return Reply.Status(121002);
			}
			if (name.Length > NicknameMax)
			{
				return Reply.Status(121004);
			}
			if (name.Any(c => char.IsControl(c) || char.IsSurrogate(c) || c == ',' || c == '[' || c == ']'))
			{
				return Reply.Status(121005);
			}
			r.Account.nickname = name;
			return Reply.Ok(new Dictionary<string, object> { { "nickname", name } });
		}

		[Api("InitGame")]
		static Reply InitGame(Request r)
		{
			r.Account.init_inventory_id = r.Int("inventory_id");
			return Reply.Ok();
		}

		[Api("SetTutorialState")]
		static Reply SetTutorialState(Request r)
		{
			r.Account.tutorial_step = r.Int("tutorial_step");
			r.Account.tutorial_state = r.Int("tutorial_state") == 1;
			if (r.Int("inventory_id") != 0)
			{
				r.Account.tutorial_inventory_id = r.Int("inventory_id");
			}
			return Reply.Ok();
		}

		/// <summary>Keeps an uploaded play log (entries "TYPE,value,yyyyMMddHHmmss;").</summary>
		[Api("ClientLogNotification")]
		static Reply ClientLogNotification(Request r)
		{
			r.Account.client_logs.Add(r.Str("log_data") ?? "");
			return Reply.Ok();
		}

		// ---- takeover ----

		/// <summary>
		/// Moves the account with this transfer ID and code to the caller's device: it takes the caller's app_id and
		/// password, so the device logs in with the moved account's gameuser_id. data_status: 310003 the caller's own
		/// account, 310004 the code expired, 999999 no such ID or code.
		/// </summary>
		[Api("EndTakeover")]
		[Api("EndTakeover2")]
		static Reply EndTakeover(Request r)
		{
			long uid;
			Account target = long.TryParse((r.Str("uid") ?? "").Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out uid)
				? r.Server.Store.Accounts.FirstOrDefault(c => c.user_uid != null && long.Parse(c.user_uid, CultureInfo.InvariantCulture) == uid)
				: null;
			string code = (r.Str("code") ?? "").Trim();
			if (target == null || string.IsNullOrEmpty(target.takeoverCode) || target.takeoverCode != code)
			{
				return Reply.Status(999999);
			}
			if (target == r.Account)
			{
				return Reply.Status(310003);
			}
			DateTime expiration;
			if (!TryParse(target.takeoverExpiration, out expiration) || Now() > expiration)
			{
				return Reply.Status(310004);
			}
			target.app_id = r.Account.app_id;
			target.password = r.Account.password;
			target.device_id = r.Account.device_id;
			target.takeoverCode = null;
			target.session_key = target.session_id = target.session_id2 = null;
			return Reply.Ok(new Dictionary<string, object> { { "gameuserId", target.gameuser_id } });
		}

		// ---- login bonuses ----

		/// <summary>
		/// Today's daily bonus: stamps the next square, gives its prizes and answers the sheet; 110002 when today's was
		/// received already.
		/// </summary>
		[Api("GetLoginBonus")]
		static Reply GetLoginBonus(Request r)
		{
			Account a = r.Account;
			DateTime now = Now();
			DateTime due;
			if (TryParse(a.login_bonus_next, out due) && now <= due)
			{
				return Reply.Error(110002);
			}
			a.login_bonus_next = Format(DayStart(now).AddDays(1));
			return Reply.Ok(Stamp(a, DailySheet, ref a.login_stamp));
		}

		/// <summary>
		/// Today's login event bonus, as the daily one: while the event runs and today's is due, stamps the next square of
		/// its sheet, gives its prizes and answers the sheet; otherwise the reply holds no sheet.
		/// </summary>
		[Api("GetEventLoginBonus")]
		static Reply GetEventLoginBonus(Request r)
		{
			Account a = r.Account;
			DateTime now = Now();
			DateTime due;
			if (!LoginEvent.Runs(now) || TryParse(a.event_login_bonus_next, out due) && now <= due)
			{
				return Reply.Ok();
			}
			a.event_login_bonus_next = Format(DayStart(now).AddDays(1));
			return Reply.Ok(Stamp(a, LoginEvent.sheet, ref a.event_login_stamp));
		}

		/// <summary>Stamps the square after the last one stamped (starting over after the sheet's last), gives its prizes and answers the sheet.</summary>
		static Dictionary<string, object> Stamp(Account a, StampPrize[] sheet, ref int stamped)
		{
			int last = sheet.Max(c => c.stamp);
			int stamp = stamped % last + 1;
			stamped = stamp;
			foreach (StampPrize prize in sheet.Where(c => c.stamp == stamp))
			{
				Give(a, prize);
			}
			return new Dictionary<string, object>
			{
				{ "now_stamp_number", stamp },
				{ "next_stamp_number", stamp % last + 1 },
				{ "bonus_prize_list", sheet.Select(c => new Dictionary<string, object>
					{ { "stamp", c.stamp }, { "category", c.category }, { "itemId", c.itemId }, { "name", c.name } }).ToArray() },
			};
		}

		static void Give(Account a, StampPrize prize)
		{
			switch (prize.category)
			{
				case 1:
				case 2:
					a.freePoint += prize.amount;
					break;
				case 3:
					a.money += prize.amount;
					break;
				case 5:
					a.friendPoint += prize.amount;
					break;
			}
		}

		// ---- helpers ----

		/// <summary>The start (UTC) of the game's day that holds t.</summary>
		static DateTime DayStart(DateTime t)
		{
			return (t + DayOffset).Date - DayOffset;
		}

		static string Format(DateTime t)
		{
			return t.ToString(TimeFormat, CultureInfo.InvariantCulture);
		}

		static bool TryParse(string s, out DateTime t)
		{
			return DateTime.TryParseExact(s, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out t);
		}

		static string Token()
		{
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
		}

		/// <summary>A user ID no other account holds (9 digits; shown padded to 12).</summary>
		static string NewUid(Store store)
		{
			while (true)
			{
				string uid = RandomNumberGenerator.GetInt32(100000000, 1000000000).ToString(CultureInfo.InvariantCulture);
				if (store.ByUid(uid) == null)
				{
					return uid;
				}
			}
		}
	}
}
