// Stand-in for the game's server: the accounts it keeps, saved as JSON in its data folder after every call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	/// <summary>
	/// One player's state on the server. The account calls fill the identity; each area adds its own
	/// state in a partial part of this class (Api/*.cs).
	/// </summary>
	public partial class Account
	{
		public string gameuser_id;
		public string app_id;
		public string password;
		/// <summary>The id a player types to find another (friend search, takeover).</summary>
		public string user_uid;
		public string device_id;
		public string session_key;
		public string session_id;
		public string session_id2;
	}

	public sealed class Store
	{
		readonly string m_Path;
		public List<Account> Accounts = new List<Account>();
		public int NextId = 1;

		public Store(string folder)
		{
			if (folder != null)
			{
				Directory.CreateDirectory(folder);
				m_Path = Path.Combine(folder, "accounts.json");
				if (File.Exists(m_Path))
				{
					var saved = JsonMapper.ToObject<Saved>(File.ReadAllText(m_Path));
					Accounts = saved.Accounts ?? new List<Account>();
					NextId = saved.NextId;
				}
			}
		}

		class Saved
		{
			public List<Account> Accounts;
			public int NextId;
		}

		public void Save()
		{
			if (m_Path != null)
			{
				File.WriteAllText(m_Path, JsonMapper.ToJson(new Saved { Accounts = Accounts, NextId = NextId }));
			}
		}

		public Account BySession(string sessionKey)
		{
			return string.IsNullOrEmpty(sessionKey) ? null : Accounts.FirstOrDefault(a => a.session_key == sessionKey);
		}

		public Account ById(string gameuserId)
		{
			return Accounts.FirstOrDefault(a => a.gameuser_id == gameuserId);
		}

		public Account ByUid(string userUid)
		{
			return Accounts.FirstOrDefault(a => a.user_uid == userUid);
		}
	}
}
